/*
 * Shows, over a tracked tile entity, how much mithril its upgrade data uses, but only while the
 * world editor is in edit mode with mithril display on. CreateIfNeeded loads the configured prefab
 * into the current world view and calls Init. Init starts tracking and subscribes SetOverlayActive
 * to two editor events. OnDestroy removes those subscriptions through the tracked entity's world.
 */
using System;
using UnityEngine;
using com.torvinex.wolf.config;

public class MithrilInstalledOverlay : WorldTrackingUI {
  
  [SerializeField] private UILabel amountLabel;

  [SerializeField] private GameObject overlay;

  private EntityMithrilUpgradeData mithrilData;
  
  private void Init( EntityMithrilUpgradeData mithrilComponent ) {
    mithrilData = mithrilComponent;
    TileEntity entity = mithrilComponent.Entity;
    Track(entity);
    WorldEditor worldEditor = entity.World.Editor;
    worldEditor.ShowMithrilChanged += SetOverlayActive;
    worldEditor.EditModeChanged += SetOverlayActive;
    SetOverlayActive(true);
  }

  /// <summary>
  /// The bool from either event is ignored and both editor flags are read again, so any change
  /// recomputes the label; when either flag is off the amount stays 0, which hides the overlay.
  /// </summary>
  private void SetOverlayActive (bool unused) {
    int mithrilRequired = 0;
    
    WorldEditor worldEditor = mithrilData.Entity.World.Editor;
    if( worldEditor.EditMode && worldEditor.ShowMithril ) {
      mithrilRequired = ConfigUtils.CalcMithrilUsed(mithrilData.Data, mithrilData.Level);
    }
    
    amountLabel.text = StringUtils.AddCommasToNumber(mithrilRequired);
    GameObjectUtils.SetActiveIfExists(overlay, mithrilRequired > 0);    
  }

  void OnDestroy() {
    if (TrackingEntity != null) {
      WorldEditor worldEditor = TrackingEntity.World.Editor;
      worldEditor.ShowMithrilChanged -= SetOverlayActive;
      worldEditor.EditModeChanged -= SetOverlayActive;
    }
  }

  public static MithrilInstalledOverlay CreateIfNeeded( EntityMithrilUpgradeData mithrilComponent ) {
    TileEntity entity = mithrilComponent.Entity;
    
    // When not in player city, don't show.
    WorldEditor worldEditor = entity.World.Editor;
    // Creation stops here before any prefab load, since Init would subscribe to this editor.
    if(worldEditor == null) { return null;}

    UnityAsset pfbAsset = Config.UIConfig.mithrilInstalledOverlay;
    if( pfbAsset != null ) {
      UnityEngine.Object pfb = ResourceLoader.Instance.Load(pfbAsset, false);
      if ( pfb != null ) {
        MithrilInstalledOverlay instance =
          WorldView.Current.AddOverlayUiPrefab<MithrilInstalledOverlay>(pfb);
        if(instance != null) { instance.Init(mithrilComponent); }
        return instance;
      }
    }
    
    return null;
  }
}
