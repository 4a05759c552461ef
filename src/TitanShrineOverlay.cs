/*
 * Overlay for a tracked building that shows an upgrade-available marker when any titan of the
 * player's profile can be upgraded with the materials now in the inventory. Start hides the
 * marker, subscribes to inventory changes and refreshes, and each inventory change refreshes
 * again; OnDestroy removes that subscription. Clicking upgrade selects the tracked entity in the
 * world editor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

public class TitanShrineOverlay : CanvasBuildingOverlayUI {

  [SerializeField] private GameObject upgradeAvailable;
  
  private TroopTemplate upgradingTroop;
  private DateTime upgradeFinishTime;
  private bool upgradeIsAvailable;

  protected override void Start() {
    GameObjectUtils.SetActiveIfExists(upgradeAvailable, false);

    if(Session.Exists && Session.Instance.Profile != null) {
      UserInventory userInventory = Session.Instance.Profile.Inventory;
      if(userInventory != null) {
        userInventory.InventoryChanged += HandleInventoryChange;
      }
    }
    
    // Refresh runs before base.Start; without a session profile it changes nothing, so the marker
    // stays hidden as set above.
    Refresh();
    base.Start();
  }
  
  void HandleInventoryChange() {
    Refresh();
  }

  protected override void OnDestroy() {
    base.OnDestroy();
    
    if(Session.Exists && Session.Instance.Profile != null) {
      UserInventory userInventory = Session.Instance.Profile.Inventory;
      if(userInventory != null) {      
        userInventory.InventoryChanged -= HandleInventoryChange;
      }
    }
  }

  protected override bool HideWhenWorkInProgress() {
    return true;
  }

  private void Refresh() {
    if(Session.Exists && Session.Instance.Profile != null) {
      GameObjectUtils.SetActiveIfExists(upgradeAvailable, CheckIfUpgradeIsAvailable(Session.Instance.Profile));
    }
  }

  private bool CheckIfUpgradeIsAvailable(UserProfile profile) {
    if(profile == null) { return false; }
    
    // Materials are read once and shared by every titan check; the loop stops at the first
    // upgradeable titan, and an empty titan list gives false.
    List<MaterialReward> resources = profile.Inventory.GetAllMaterials();
    List<TitanTemplate> titans = profile.Titans.FindTitansAvailable(null, false);
    foreach(TitanTemplate titan in titans) {
      if(TitanUtils.IsTitanUpgradeableRightNow(profile, titan, resources)) {
        return true;
      }
    }
    
    // none found
    return false;
  }
  
  public static TitanShrineOverlay Create( TileEntity entity ) {
    UnityEngine.Object pfb = ResourceLoader.Instance.Load(Config.UIConfig.titanShrineOverlayUI, false);
    if (pfb && WorldView.Current) {
      TitanShrineOverlay instance = WorldView.Current.AddOverlayUiPrefab<TitanShrineOverlay>(pfb);
      if (instance != null) {
        instance.Track(entity);
      }
      else {
        Logger.Error(LogTag.UI, "Not Titan Shrine Overlay.");
      }
      return instance;
    }
    return null;
  }

  /// <summary>
  /// Does nothing when no entity is tracked or the current world or its editor is missing.
  /// </summary>
  public void OnUpgradeClicked() {
    if (TrackingEntity != null) {
      TileWorld world = WorldView.Current.World;
      if (world != null) {
        WorldEditor editor = world.Editor;
        if (editor != null) {
          editor.Select(TrackingEntity);
        }
      }
    }   
  }
}
