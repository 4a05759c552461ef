/*
 * Loads the obstacle overlay prefab into the current world view and makes the new instance track
 * the entity; returns null when the prefab or world view is missing, and logs an error when adding
 * fails.
 */
using System;
using UnityEngine;
using com.torvinex.wolf.config;

public class ObstacleOverlayUI : WorldTrackingUI {
    
  /// <summary>
  /// Create this UI
  /// </summary>
  /// <param name="entity">The entity to track</param>
  public static ObstacleOverlayUI Create( TileEntity entity ) {
      UnityEngine.Object pfb = ResourceLoader.Instance.Load(Config.UIConfig.obstacleOverlay, false);
      if (pfb && WorldView.Current) {
        ObstacleOverlayUI instance = WorldView.Current.AddOverlayUiPrefab<ObstacleOverlayUI>(pfb);
        if(instance != null) {
          instance.Track(entity);
        }
        else {
          Logger.Error(LogTag.UI, "No ObstacleOverlay.");
        }
        return instance;
      }
      return null;
  }
}
