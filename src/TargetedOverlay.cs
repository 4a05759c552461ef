/*
 * Draws a target marker that follows a transform at a fixed offset, plays a loop clip while shown
 * and an out clip when hidden, then removes itself. Create picks an asset list by mode and troop
 * flag, takes an entry by tile size, instantiates it and calls Target. Update keeps the marker
 * placed each frame and destroys it once the target is gone or the out clip has finished.
 */
using UnityEngine;

using com.torvinex.wolf.config;

public class TargetedOverlay : MonoBehaviour {
  public SpriteRenderer TargetSprite;
  public AnimationClip LoopClip;
  public AnimationClip OutClip;
  
  private Transform target;
  Vector3 offset;
  public bool Hiding { get; private set; }
  
  public void Target(Transform target, Vector3 offset) {
    this.target = target;
    this.offset = offset;
    transform.position = target.position + offset;
  }

  void Update() {
    // Whenever no clip is playing, a hiding overlay ends here; otherwise the loop clip is
    // restarted, which keeps it looping.
    if (animation && !animation.isPlaying ) {
      if (Hiding) {
        Destroy(gameObject);
        return;
      }
      else {
        if (LoopClip) {
          animation.Play(LoopClip.name);
        }
      }
    }
    
    if ( target ) {
      transform.position = target.position + offset;
    }
    else {
      Destroy(gameObject);
    }
  }
  
  public void Hide() {
    // Hide acts only once; with no out clip or no animation the object is destroyed at once
    // instead of waiting for Update.
    if( !Hiding ) {
      Hiding = true;
      if (OutClip && animation) {
        animation.Play(OutClip.name);
      }
      else {
        Destroy(gameObject);
      }
    }
  }
  
  private enum EOverlayMode {
    Targeted,
    Targetable
  }

  public static TargetedOverlay CreateForTargeted( Transform target, Vector3 offset, int tileSize, bool isTroop ) {
    return Create(target, offset, tileSize, isTroop, EOverlayMode.Targeted);
  }
  
  public static TargetedOverlay CreateForTargetable( Transform target, Vector3 offset, int tileSize, bool isTroop ) {
    return Create(target, offset, tileSize, isTroop, EOverlayMode.Targetable);
  }

  private static TargetedOverlay Create( Transform target, Vector3 offset, int tileSize, bool isTroop, EOverlayMode overlayMode ) {
    UnityAsset[] mainTargeteds = null, fallbackTargeteds = null;
  
    switch ( overlayMode ) {
      case( EOverlayMode.Targeted ): {
        mainTargeteds = isTroop ? Config.Shared.battleConfig.troopTargetedOverlays : Config.SharedBaked.battleConfig.targetedOverlays;
        fallbackTargeteds = isTroop ? Config.SharedBaked.battleConfig.troopTargetedOverlays : Config.SharedBaked.battleConfig.targetedOverlays;
        break;
      }
      case( EOverlayMode.Targetable ): {
        mainTargeteds = isTroop ? Config.Shared.battleConfig.troopTargetableOverlays : Config.SharedBaked.battleConfig.targetableOverlays;
        fallbackTargeteds = isTroop ? Config.SharedBaked.battleConfig.troopTargetableOverlays : Config.SharedBaked.battleConfig.targetableOverlays;
        break;
      }
    }
    
    TargetedOverlay component = null;
    if (mainTargeteds != null && fallbackTargeteds != null) {
      // The index passed is tileSize - 1, so a 1-tile target asks for entry 0 and a 3-tile target
      // for entry 2.
      UnityAsset pfbAsset = AppUtils.GetFromMainOrFallback(mainTargeteds, fallbackTargeteds, tileSize - 1);
      if (pfbAsset != null) {
        component = ResourceLoader.Instance.LoadInto<TargetedOverlay>(null, pfbAsset, Vector3.zero);
        if (component != null) {
          component.Target(target, offset);
        }
      }
    }
    return component;
  }
}
