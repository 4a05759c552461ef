using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A map scene (campaign map, alliance map) with clickable nodes, one of which may be selected.
/// </summary>
public class MapView : BaseSceneView
{
    /// <summary>The map scene being shown, or null.</summary>
    public static MapView CurrentMap;

    public BaseMapNodeView NodePrefab;
    public Transform NodesHolder;

    /// <summary>Overlay put over each node by AddNodeOverlay (the campaign map's CampaignMapNodeOverlay).</summary>
    public MapNodeOverlayUI NodeOverlayPrefab;

    public event Action<BaseMapNodeView> SelectionChanged;

    public BaseMapNodeView Selection { get; private set; }

    protected virtual void Awake()
    {
        CurrentMap = this;
        if (Camera == null)
        {
            Camera = GetComponentInChildren<IsoCamera>();
        }
    }

    protected virtual void Start()
    {
    }

    /// <summary>Prepares the map's data before it is shown.</summary>
    public virtual IEnumerator OnBeforeMapViewLoaded()
    {
        yield break;
    }

    /// <summary>A click on the map outside any node clears the selection.</summary>
    public virtual void OnMouseUpAsButton()
    {
        if (Camera == null || !Camera.IsDraggingOrZooming)
        {
            SetSelection(null);
        }
    }

    public void SetSelection(BaseMapNodeView node)
    {
        if (Selection != node)
        {
            Selection = node;
            if (SelectionChanged != null)
            {
                SelectionChanged(node);
            }
        }
    }

    /// <summary>Places a node made from the node prefab (or a bare one) at the position.</summary>
    public T CreateNodeView<T>(Vector3 position) where T : BaseMapNodeView
    {
        GameObject go = NodePrefab != null ? (GameObject)Instantiate(NodePrefab.gameObject) : new GameObject(typeof(T).Name);
        go.transform.parent = NodesHolder != null ? NodesHolder : transform;
        go.transform.position = position;
        T node = go.GetComponent<T>() ?? go.AddComponent<T>();
        node.Clicked += SetSelection;
        return node;
    }

    /// <summary>Puts the map's node overlay over a node once the node is set up; a tap on it selects the node.</summary>
    public MapNodeOverlayUI AddNodeOverlay(BaseMapNodeView node)
    {
        MapNodeOverlayUI overlay = NodeOverlayPrefab != null ? AddOverlayUiPrefab<MapNodeOverlayUI>(NodeOverlayPrefab) : null;
        if (overlay != null)
        {
            overlay.SetView(node);
        }
        return overlay;
    }

    /// <summary>
    /// Where nodes go: the positions of the child transforms named "Spawn...", in name order, then
    /// a row continuing after them.
    /// </summary>
    public List<Vector3> GetSpawnPositions(int count)
    {
        List<Transform> spawns = new List<Transform>();
        foreach (Transform t in GetComponentsInChildren<Transform>(true))
        {
            if (t.name.StartsWith("Spawn", StringComparison.Ordinal))
            {
                spawns.Add(t);
            }
        }
        spawns.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        List<Vector3> result = spawns.ConvertAll(t => t.position);
        Vector3 next = result.Count > 0 ? result[result.Count - 1] : transform.position;
        while (result.Count < count)
        {
            next += new Vector3(4f, 0f, 0f);
            result.Add(next);
        }
        return result;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (CurrentMap == this)
        {
            CurrentMap = null;
        }
    }
}
