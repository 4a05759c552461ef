/*
 * Runs the alliance kingdom map scene. Awake publishes the instance through Current and, unless
 * alliances are still locked (preview mode), relays every child node's Clicked event to the public
 * NodeClicked action. Start captures the player's alliance, instantiates the kingdom map prefab
 * and starts the ambient sound one second later; OnDestroy stops that sound and clears Current.
 * Outside preview, each frame checks that the captured alliance still matches the session's and
 * leaves for the home world if it does not. The map-view coroutines load members and projects
 * before the view opens and, on arrival, either open a requested project node or play the default
 * camera intro.
 */
using System.Collections;
using com.torvinex.wolf.commands;
using UnityEngine;


public class AllianceMap : MapView
{
    /// <summary>
    /// Captured once in Start; Update compares it against the session's alliance to detect leaving
    /// or switching alliances.
    /// </summary>
    private Alliance alliance;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; AllianceMapScene destroys its object once this
    /// becomes null.
    /// </summary>
    public static AllianceMap Current { get; private set; }

    #region Events / Delegates
    /// <summary>
    /// Receives the clicked node, or null when the map background is clicked rather than a node.
    /// </summary>
    public System.Action<BaseMapNodeView> NodeClicked;
    #endregion

    /// <summary>
    /// True while alliances are locked; the map is then shown without node clicks and without the
    /// alliance check in Update.
    /// </summary>
    bool isPreview;

    protected override void Awake()
    {
        Current = this;

        base.Awake();

        isPreview = !AllianceUtils.AreAlliancesUnlocked();

        if (isPreview)
        {
            // In preview mode the nodes are never subscribed, so node clicks never reach
            // NodeClicked.
            return;
        }

        BaseMapNodeView[] nodes = GetComponentsInChildren<BaseMapNodeView>();

        foreach (var node in nodes)
        {
            node.Clicked += OnNodeClicked;
        }
    }

    protected override void Start()
    {
        base.Start();

        alliance = Session.Instance.MyAlliance;

        // Instantiate the kingdom map prefab.
        com.torvinex.wolf.config.UnityAsset kingdomMapPrefabAsset = Config.UIConfig.kingdomMapPrefab ?? Config.SharedBaked.uiConfig.kingdomMapPrefab;
        if (kingdomMapPrefabAsset != null)
        {
            GameObject prefab = ResourceLoader.Instance.Load(kingdomMapPrefabAsset, false) as GameObject;

            if (prefab != null)
            {
                ResourceLoader.Instantiate(prefab);
            }
        }

        // Invoke looks the method up by its name string, so renaming StartAmbientKingdomSound
        // silently stops the sound.
        Invoke("StartAmbientKingdomSound", 1f);
    }

    public Alliance GetAlliance()
    {
        return alliance;
    }

    void StartAmbientKingdomSound()
    {
        Sound.PostEvent("amb_kingdom", this.gameObject);
    }

    void Update()
    {
        if (!isPreview)
        {
            // A null or changed alliance means the player is no longer in the alliance this map
            // was built for.
            if (alliance == null || alliance != Session.Instance.MyAlliance)
            {
                Session.Instance.Scenes.GoToHomeWorld(null);

                // Disabling the component stops Update from requesting the home world again on
                // every following frame.
                this.enabled = false;
                return;
            }
        }

        // Keeps member online status fresh; this check runs even in preview mode when an alliance
        // exists.
        if (alliance != null && alliance.Members.HasRecentOnlineStatus() == false)
        {
            alliance.Members.LoadOnlineStatus(null, null);
        }
    }

    private void OnNodeClicked ( BaseMapNodeView node )
    {
        if (this.NodeClicked != null )
        {
            this.NodeClicked(node);
        }
    }

    public override void OnMouseUpAsButton()
    {
        // A release at the end of a camera drag or zoom, or one over blocking UI, is not treated
        // as a background click.
        if ( Camera.IsDraggingOrZooming == false && !RootUI.IsTouchBlockedByUI(false) )
        {
            if (this.NodeClicked != null)
            {
                this.NodeClicked ( null );
            }
        }

        base.OnMouseUpAsButton();
    }

    // Prepares data for the map view. Coroutine.
    public override System.Collections.IEnumerator OnBeforeMapViewLoaded()
    {
        if (UserProfile.Current.InAlliance == false)
        {
            yield break;
        }

        Alliance alliance = UserProfile.Current.Alliance;

        AllianceMembers members = alliance.Members;
        AllianceProjects projects = alliance.Projects;

        // Both collections are requested together; when both are already loaded the coroutine ends
        // immediately.
        if (members.Loaded == false || projects.Loaded == false)
        {
            bool failed = false;
            // Shared by both requests, so a failure of either one ends the wait loop below.
            System.Action failedAction =
                () =>
                {
                    failed = true;
                };

            members.Load(null, failedAction, -1);
            comms.GetAllianceProjectsCommand.Request(alliance, (System.Action<WolfServiceResp>)null, failedAction);

            if (alliance.Members.HasRecentOnlineStatus() == false)
            {
                alliance.Members.LoadOnlineStatus(null, null);
            }

            // Polls once per frame until both collections report loaded or a request has failed.
            while (members.Loaded == false || projects.Loaded == false)
            {
                if (failed)
                {
                    break;
                }

                yield return null;
            }

            if (failed)
            {
                // After a failure the player is sent to the home world, and the coroutine then
                // waits 60 seconds before finishing.
                Session.Instance.Scenes.GoToHomeWorld(null);

                yield return new WaitForSeconds ( 60f );
            }
        }
    }

    public void SelectProjectNode(string projectId)
    {
        AllianceMapProjectNodeView node = GetProjectNode(projectId);

        if (node != null)
        {
            // This triggers the same callback as when the user clicks on a node.
            node.OnOverlayClicked();
        }
    }

    private AllianceMapProjectNodeView GetProjectNode(string projectId)
    {
        // Searches the children on every call and returns the first node whose template id
        // matches, or null.
        AllianceMapProjectNodeView[] nodes = GetComponentsInChildren<AllianceMapProjectNodeView>();

        foreach (AllianceMapProjectNodeView node in nodes)
        {
            if(node.ProjectTemplate.id == projectId)
            {
                return node;
            }
        }

        return null;
    }


    public override System.Collections.IEnumerator OnViewArrival(SceneFlightPlan flightPlan)
    {
        // Zoom into selected project node.
        AllianceMapProjectNodeView nodeToClick = null;

        // Only a flight plan naming a project opens a node; an unknown id also falls through to
        // the default intro.
        if (!string.IsNullOrEmpty(flightPlan.To.ProjectId))
        {
            nodeToClick = this.GetProjectNode(flightPlan.To.ProjectId);
        }

        if (nodeToClick != null)
        {
            Debug.Log("WANT TO NOW CLICK ON " + flightPlan.To.ProjectId);
            // The node's overlay is clicked twice, one second apart.
            nodeToClick.OnOverlayClicked();

            yield return new WaitForSeconds(1f);

            nodeToClick.OnOverlayClicked();
        }
        else
        {
            // Default arrival: the camera field of view is animated over 1.5 seconds, with the
            // overlay UI disabled for that same 1.5 seconds.
            this.Camera.AnimateFromFOVPercent ( 1.0f, 1.5f );
            this.OverlayUi.enabled = false;

            if ( HudUi )
            {
                // The HUD is set hidden first so that the following call always shows it again
                // from a hidden state.
                HudUi.SetVisible ( false, false );
                HudUi.SetVisible ( true, true );
            }

            yield return new WaitForSeconds(1.5f);
            this.OverlayUi.enabled = true;
        }
    }

    protected override void OnDestroy()
    {
        // Stops the ambient sound posted on this same game object by StartAmbientKingdomSound.
        Sound.PostStopEvent("amb_kingdom", this.gameObject);

        base.OnDestroy();

        Current = null;
    }
}
