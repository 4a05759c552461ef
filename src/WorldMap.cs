/*
 * Builds the world map's nodes when the scene starts. Nodes already placed in the scene are
 * combined with campaign-group and daily-campaign nodes made from config. Only nodes that pass
 * IsAvailable are kept in Nodes, and each gets its overlay and possibly an off-screen indicator.
 * Start then pushes a map context, starts the map ambience and focuses the battle type the scenes
 * record. OnDestroy removes the context, stops the sound and clears Current.
 */
using System.Collections.Generic;
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// The world map scene: the campaign groups and the day's daily campaign at their configured map
/// positions, plus the entry nodes placed in the prefab. Each node gets its overlay, and an
/// off-screen indicator when it wants the player's attention.
/// </summary>
public class WorldMap : MapView
{
    /// <summary>
    /// Cleared in OnDestroy only while it still points at this instance, so destroying an older map
    /// leaves a newer one's reference intact.
    /// </summary>
    public static WorldMap Current { get; private set; }

    [SerializeField] private WorldMapNodeView campaignNodePrefab;
    [SerializeField] private WorldMapNodeView dailyCampaignNodePrefab;
    [SerializeField] private OffScreenIndicator indicatorPrefab;

    /// <summary>
    /// Holds only nodes that passed IsAvailable, so Focus never finds a hidden node.
    /// </summary>
    private readonly List<WorldMapNodeView> nodes = new List<WorldMapNodeView>();
    private WorldMapContext context;

    public List<WorldMapNodeView> Nodes
    {
        get { return nodes; }
    }

    protected override void Awake()
    {
        Current = this;
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        // Must run before Focus, which searches the list this fills.
        PopulateNodes();
        context = new WorldMapContext(Config.GameHandle.Root);
        Session.Instance.Context.PushContext(context);
        Sound.PostEvent("amb_map", gameObject);
        Focus(Session.Instance.Scenes.WorldMapBattleType);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The context is null if Start never ran, and the session may already be gone during
        // teardown.
        if (context != null && Session.Exists)
        {
            Session.Instance.Context.RemoveContext(context);
        }
        Sound.PostStopEvent("amb_map", gameObject);
        if (Current == this)
        {
            Current = null;
        }
    }

    private void PopulateNodes()
    {
        // With includeInactive set, prefab nodes disabled in the scene are still found, and
        // AddNode shows or hides each one. Only these nodes get Clicked wired to SetSelection
        // here.
        foreach (WorldMapNodeView placed in GetComponentsInChildren<WorldMapNodeView>(true))
        {
            placed.Clicked += SetSelection;
            AddNode(placed);
        }

        foreach (CampaignGroup group in Config.Shared.campaignGroups)
        {
            // A group with no campaign nodes or failing show requirements gets no node at all.
            if (group != null && group.campaignNodes.Length > 0 && Requirements.Eval(group.showRequirements))
            {
                // The config's map Y becomes world Z, placing nodes on the ground plane at height
                // 0.
                WorldMapNodeView node = CreateNode(campaignNodePrefab, new Vector3(group.mapPositionX, 0f, group.mapPositionY));
                node.SetupCampaign(group);
                AddNode(node);
            }
        }

        int dayIndex = DailyCampaignUtils.GetDailyCampaignIndex();
        DailyCampaign daily = DailyCampaignUtils.GetDailyCampaignForDayIndex(dayIndex);
        if (daily != null && Requirements.Eval(daily.showRequirement))
        {
            WorldMapNodeView node = CreateNode(dailyCampaignNodePrefab, new Vector3(daily.mapPositionX, 0f, daily.mapPositionY));
            node.SetupDailyCampaign(dayIndex);
            AddNode(node);
        }
    }

    private WorldMapNodeView CreateNode(WorldMapNodeView prefab, Vector3 position)
    {
        // NodePrefab is swapped in for this one CreateNodeView call and then restored, so the base
        // class keeps its own prefab.
        BaseMapNodeView previous = NodePrefab;
        NodePrefab = prefab;
        WorldMapNodeView node = CreateNodeView<WorldMapNodeView>(position);
        NodePrefab = previous;
        return node;
    }

    /// <summary>Shows the node if available, with its overlay and, if wanted, an off-screen indicator.</summary>
    private void AddNode(WorldMapNodeView node)
    {
        bool available = node.IsAvailable();
        node.gameObject.SetActive(available);
        if (!available)
        {
            return;
        }
        nodes.Add(node);
        // A node without an overlay prefab is still listed and can still be focused.
        if (node.OverlayPrefab == null)
        {
            return;
        }
        WorldMapNodeOverlayUI overlay = AddOverlayUiPrefab<WorldMapNodeOverlayUI>(node.OverlayPrefab);
        if (overlay == null)
        {
            return;
        }
        overlay.SetView(node);
        if (indicatorPrefab != null && OffScreenIndicator.ShouldSpawnIndicator(node))
        {
            OffScreenIndicator indicator = AddOverlayUiPrefab<OffScreenIndicator>(indicatorPrefab);
            if (indicator != null)
            {
                indicator.Setup(overlay);
            }
        }
    }

    /// <summary>Pans to and selects the first node leading to the battle type, if any.</summary>
    public void Focus(BattleType battleType)
    {
        // Tournament and Kingdom nodes map to BTUnknown, so they are never focused.
        if (battleType == BattleType.BTUnknown)
        {
            return;
        }
        // Campaign nodes all share BTCampaign, so the first one listed is chosen, and
        // prefab-placed nodes come before config ones.
        WorldMapNodeView node = nodes.Find(n => n.BattleType == battleType);
        if (node != null)
        {
            Vector3 pos = node.transform.position;
            // With no camera there is no pan, but the node is still selected.
            if (Camera != null)
            {
                Camera.SoftPanToPosition(pos.x, pos.z);
            }
            SetSelection(node);
        }
    }
}
