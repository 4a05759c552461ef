using UnityEngine;

public abstract class BaseSceneView : MonoBehaviour
{
    public IsoCamera Camera;
    public BaseHudUi HudUi;
    protected UIPanel _overlayUi;

    /// <summary>
    /// The panel is created lazily under RootUI on first access. With depth -20 it draws behind
    /// panels that have a higher depth.
    /// </summary>
    public UIPanel OverlayUi
    {
        get
        {
            if (!_overlayUi)
            {
                var overlayUiGameObject = RootUI.Instance.AddEmptyGameObject();
                overlayUiGameObject.name = this.GetType().Name + "Overlay";
                _overlayUi = overlayUiGameObject.AddComponent<UIPanel>();
                _overlayUi.depth = -20;
                overlayUiGameObject.AddComponent<HideOnDialog>();
            }
            return _overlayUi;
        }
    }

    public event System.Action<bool> OnVisibilityChange;

    /// <summary>
    /// Adds given prefab as a child of <see cref="OverlayUi"/>
    /// </summary>
    /// <param name="prefab">prefab to add either component or gameObject</param>
    /// <returns>instantiated prefab's gameObject</returns>
    public virtual GameObject AddOverlayUiPrefab(Object prefab)
    {
        // A component prefab is swapped for its GameObject, because NGUITools.AddChild takes a
        // GameObject.
        if (prefab is Component)
        {
            prefab = ((Component)prefab).gameObject;
        }
        return NGUITools.AddChild(OverlayUi.gameObject, (GameObject)prefab);
    }

    /// <summary>
    /// Adds given prefab as a child of <see cref="OverlayUi"/>
    /// </summary>
    /// <typeparam name="T">Prefab component type</typeparam>
    /// <param name="prefab">prefab to add either component or gameObject</param>
    /// <returns>instantiated prefab's specified component</returns>
    public virtual T AddOverlayUiPrefab<T>(Object prefab) where T : Component
    {
        var newGo = AddOverlayUiPrefab(prefab);
        return (newGo) ? newGo.GetComponent<T>() : null;
    }

    /// <summary>
    /// Returns true if attached to the base object is visible. i.e. exists && is active
    /// </summary>
    public bool Visible
    {
        get { return this && gameObject.activeInHierarchy; }
    }

    /// <summary>
    /// Called before the map flies the camera to the target entity if entity is not null.
    /// </summary>
    public virtual System.Collections.IEnumerator OnViewArrival(SceneFlightPlan flightPlan)
    {
        yield break;
    }

    public virtual System.Collections.IEnumerator OnViewDeparture(SceneFlightPlan flightPlan)
    {
        yield break;
    }

    /// <summary>
    /// Shows and hides the overlay and the HUD together with this view. The overlay is touched only
    /// if it already exists, so the getter doesn't create it here.
    /// </summary>
    protected virtual void OnEnable()
    {
        GameObjectUtils.SetActiveIfExists(_overlayUi, true);
        GameObjectUtils.SetActiveIfExists(HudUi, true);
        if (OnVisibilityChange != null)
        {
            OnVisibilityChange(true);
        }
    }

    protected virtual void OnDisable()
    {
        GameObjectUtils.SetActiveIfExists(_overlayUi, false);
        GameObjectUtils.SetActiveIfExists(HudUi, false);
        if (OnVisibilityChange != null)
        {
            OnVisibilityChange(false);
        }
    }

    /// <summary>
    /// The overlay and the HUD live outside this hierarchy, so they have to be destroyed
    /// explicitly.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (_overlayUi)
        {
            Destroy(_overlayUi.gameObject);
        }
        if (HudUi)
        {
            Destroy(HudUi.gameObject);
        }

    }


}
