using System;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>
/// Custom Health Bar Controller
/// </summary>
public class RepairingOverlay : WorldTrackingUI {
  
  [SerializeField] private UISprite barForeground;
  
  /// <summary>  
  /// Color of the bar when its stats is low
  /// </summary>
  [SerializeField] private Color lowHealthColour;
  
  /// <summary>
  /// Color of the bar when its stats is high
  /// </summary>
  [SerializeField] private Color highHealthColour;

  /// <summary>
  /// When above this health ratio, HighHealthColour is used.
  /// </summary>
  [SerializeField] private float HighHealthThreshold;
  
  /// <summary>
  /// Create this UI
  /// </summary>
  /// <param name="entity">The entity to track</param>
  public static RepairingOverlay Create( TileEntity entity ) {
      // Uses the shared baked config's prefab when the current UI config has none.
      UnityAsset repairingHealthBarPfbAsset = Config.UIConfig.repairingOverlayUI ?? Config.SharedBaked.uiConfig.repairingOverlayUI; // fall back to default if not set
      if(repairingHealthBarPfbAsset == null) { return null;}
      UnityEngine.Object pfb = ResourceLoader.Instance.Load(repairingHealthBarPfbAsset, false);
      if (pfb && WorldView.Current) {
        RepairingOverlay instance = WorldView.Current.AddOverlayUiPrefab<RepairingOverlay>(pfb);
        if(instance != null) {
          instance.Track(entity);
        }
        else {
          Logger.Error(LogTag.UI, "Not RepairingOverlay.");
        }
        return instance;
      }
      return null;
  }

  private void Update() {
    if (TrackingEntity != null) {
      // The overlay removes itself once health is full, treating anything within float epsilon of
      // 1 as full.
      if (Mathf.Abs(TrackingEntity.Status.HealthRatio - 1.0f) < Mathf.Epsilon) {
        Destroy(gameObject);
      } else {
        // Exactly at the threshold the low colour is used; only ratios strictly above it get the
        // high colour.
        if( TrackingEntity.Status.HealthRatio > HighHealthThreshold ) { barForeground.color = highHealthColour; }
        else { barForeground.color = lowHealthColour; }
        // Fill follows the health ratio directly, so 0.4 health shows the bar 40% full.
        barForeground.fillAmount = TrackingEntity.Status.HealthRatio;
      }
    }
  }
}
