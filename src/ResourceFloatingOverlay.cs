/*
 * Tracks an entity, fills the resource symbol with a type and amount and starts the shared
 * float-up animation on it; does nothing visible when no symbol is assigned.
 */
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>
/// A floating resource symbol with animation
/// </summary>
public class ResourceFloatingOverlay : WorldTrackingUI {
  
  [SerializeField] private ResourceAmountSymbol resource;

  public void AnimateFor( TileEntity entity, ResourceType resType, int amount ) {
    Track(entity);
    if ( resource) {
      resource.Set(resType, amount, false);
      WorldTrackingUI.DoFloatUpAnimation(resource.transform, 80f, 2f);
    }
  }
}
