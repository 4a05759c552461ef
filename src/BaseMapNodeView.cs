using System;
using UnityEngine;

/// <summary>
/// A node placed on a map scene (campaign level, alliance project...); clicking it, or its
/// overlay, reports the click to the map.
/// </summary>
public class BaseMapNodeView : MonoBehaviour
{
    public event Action<BaseMapNodeView> Clicked;

    protected virtual void Awake()
    {
    }

    public virtual void OnMouseUpAsButton()
    {
        if (MapView.CurrentMap == null || MapView.CurrentMap.Camera == null || !MapView.CurrentMap.Camera.IsDraggingOrZooming)
        {
            OnOverlayClicked();
        }
    }

    /// <summary>Acts as if the node was clicked.</summary>
    public virtual void OnOverlayClicked()
    {
        if (Clicked != null)
        {
            Clicked(this);
        }
    }
}
