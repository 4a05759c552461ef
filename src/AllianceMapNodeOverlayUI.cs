/*
 * Drives the status overlay of one alliance map node: it fades the overlay in or out with camera
 * zoom, blocks clicks while it is nearly invisible, and rebuilds its labels when needed. Populate
 * fills the node name, the tutorial highlight, role colours and, for project nodes, a subtitle.
 * That subtitle is a relic countdown, a temporary project countdown, or a role count or unlock
 * line taken from the project's perk. Changes to alliance members, and the expiry of a relic
 * project, only set a flag. The next Update then reruns Populate. The overlay follows the
 * in-progress status of its project node and moves its handlers to a new status when the current
 * one completes.
 */
using System.Collections.Generic;
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// Alliance map node overlay ui.
/// Used to display status information on each node in the alliance map.
/// </summary>
[RequireComponent(typeof(UIWidget))]
public class AllianceMapNodeOverlayUI : MapNodeOverlayUI
{
    /// <summary>
    /// Widgets tinted with the colour of the project's associated role.
    /// </summary>
    [SerializeField] UIWidget[] recolorObjects;

    UIWidget widget;
    /// <summary>
    /// Field of view below which the overlay is shown; zero or less keeps it visible at every zoom
    /// level.
    /// </summary>
    [SerializeField] float zoomThreshold;
    /// <summary>
    /// Shows 1 when the project is ready for a donation and 0 otherwise.
    /// </summary>
    [SerializeField] RoosterSymbol rooster;

    /// <summary>
    /// In-progress status of this node's project; Updated and Completed are subscribed while it is
    /// set and unsubscribed in OnDestroy.
    /// </summary>
    [SerializeField] AllianceProjectStatus projectStatus;

    Alliance alliance;

    /// <summary>
    /// Set by Invalidate and consumed by Update, which reruns Populate once and clears the flag.
    /// </summary>
    bool invalidated;
    /// <summary>
    /// False only for a relic project that has not expired yet; Update polls expiry each frame
    /// while it stays false.
    /// </summary>
    bool expiryChecked;

    [SerializeField]
    private float fadingDelay = 0.5f;

    [SerializeField]
    protected float opacityRequiredForInteraction = 0.05f;

    protected override void Awake()
    {
        this.widget = GetComponent<UIWidget>();

        this.alliance = Session.Instance.MyAlliance;

        if (this.alliance != null)
        {
            this.alliance.Members.Changed += this.Invalidate;
        }

        if (this.widget != null)
        {
            // Sets the starting alpha without tweening: visible when there is no threshold or the
            // main camera is zoomed in past it, otherwise hidden.
            this.widget.alpha = (this.zoomThreshold <= 0 || UnityEngine.Camera.main.fieldOfView < this.GetActualZoomThreshold()) ? 1 : 0;
        }

        base.Awake();
    }

    void OnDestroy()
    {
        if (this.alliance != null)
        {
            this.alliance.Members.Changed -= this.Invalidate;
        }

        if (this.projectStatus != null)
        {
            this.projectStatus.Updated -= this.UpdateRooster;
            projectStatus.Completed -= this.UpdateRoosterForCompletedProject;
        }
    }

    void Invalidate()
    {
        invalidated = true;
    }

    /// <summary>
    /// Update batches the work: fade towards the target alpha, poll relic expiry, then rebuild at
    /// most once per frame.
    /// </summary>
    protected override void Update()
    {
        if (this.widget != null)
        {
            if (this.zoomThreshold > 0 && IsoCamera.Current)
            {
                float fieldOfView = IsoCamera.Current.theCamera.fieldOfView;
                float threshold = GetActualZoomThreshold();

                // A smaller field of view means zoomed in, so the overlay fades to 1 below the
                // threshold and to 0 above it, over fadingDelay seconds.
                TweenAlpha.Begin(this.widget.gameObject, this.fadingDelay, (fieldOfView < threshold) ? 1f : 0f);
            }
            else
            {
                this.widget.alpha = 1;
            }
        }

        if (expiryChecked == false)
        {
            // When the relic project expires, the overlay is rebuilt. The Populate that follows
            // sets expiryChecked back to true through CheckExpired, so polling stops.
            bool expired = CheckExpired();

            if (expired)
            {
                this.Invalidate();

                this.expiryChecked = true;
            }
        }

        if (invalidated)
        {
            invalidated = false;
            Populate();
        }

        base.Update();
    }

    /// <summary>
    /// The serialized threshold only decides whether fading is on at all; role nodes and non-main
    /// project nodes swap in the global thresholds from GameFeatures.
    /// </summary>
    private float GetActualZoomThreshold()
    {
        float actualThreshold = this.zoomThreshold;

        if (this.NodeView is AllianceMapRoleNodeView)
        {
            actualThreshold = GameFeatures.Instance.Map_AllianceZoomThreshold_Role;
        }
        else if (this.NodeView is AllianceMapProjectNodeView)
        {
            AllianceMapProjectNodeView nodeView = this.NodeView as AllianceMapProjectNodeView;

            // Main project nodes keep the serialized threshold.
            if (nodeView.isMain() == false)
            {
                actualThreshold = GameFeatures.Instance.Map_AllianceZoomThreshold_Project;
            }
        }

        return actualThreshold;
    }

    public void SetZoomThreshold(float threshold)
    {
        this.zoomThreshold = threshold;
    }

    protected override void OnColliderClicked()
    {
        // A faded-out overlay (alpha below 0.05 by default) ignores clicks; an overlay without a
        // widget always passes them on.
        if (this.widget == null || this.widget.alpha >= this.opacityRequiredForInteraction)
        {
            base.OnColliderClicked();
        }
    }

    /// <summary>
    /// Runs from Update after invalidation and can run repeatedly, so components are reused and
    /// status handlers are re-bound rather than stacked.
    /// </summary>
    protected override void Populate()
    {
        UpdateRooster();

        AllianceMapNodeView nodeView = this.NodeView as AllianceMapNodeView;

        if (nodeView)
        {
            var nodeType = nodeView.NodeType;

            // Reuses an existing highlight component so repeated Populate calls do not add
            // duplicates.
            ActionHighlightUi highlightUi = (base.gameObject.GetComponent<ActionHighlightUi>() ?? base.gameObject.AddComponent<ActionHighlightUi>());
            highlightUi.HighlightType = ActionHighlightType.DownArrow;
            highlightUi.HighlightOffset = new Vector3(0, 45);
            // Highlight key and name translation key are both built from the node type.
            highlightUi.SetHighlightKey("alliancemap-" + nodeType.ToString());

            PopulateUtil.Populate(this.nameLabel, Lang.Tran("alliance-" + nodeType.ToString().ToLower()));
        }

        AllianceMapProjectNodeView projectNodeView = this.NodeView as AllianceMapProjectNodeView;

        if (projectNodeView)
        {
            UserProfile profile = Session.Instance.Profile;
            Alliance alliance = profile.Alliance;
            
            if (alliance != null)
            {
                // Handlers come off the earlier status before they are added to the current one.
                if (this.projectStatus != null)
                {
                    this.projectStatus.Updated -= this.UpdateRooster;
                    this.projectStatus.Completed -= this.UpdateRoosterForCompletedProject;
                }

                // Binds to the current in-progress status of this project, which may be null when
                // none is running.
                this.projectStatus = alliance.Projects.GetInProgressProjectStatus(projectNodeView.ProjectTemplate);

                if (this.projectStatus != null)
                {
                    this.projectStatus.Updated += this.UpdateRooster;
                    projectStatus.Completed += UpdateRoosterForCompletedProject;
                }
            }

            AllianceRoleReference roleRef = projectNodeView.associatedRole;
            AllianceRole role = null;

            // A role is looked up only when the project names one; an empty id leaves role null.
            if (string.IsNullOrEmpty(roleRef.id) == false)
            {
                role = Config.Shared.GetAllianceRoleConfigById(roleRef.id);
            }

            if (role != null)
            {
                var color = ConfigUtils.GetRoleColor(role);

                if ( color != null && color.HasValue )
                {
                    foreach ( var rObject in this.recolorObjects )
                    {
                        rObject.color = color.Value;
                    }
                }
            }

            // When alliances are locked, processing stops here after the name, highlight and
            // colours are set, so subtitles and expiry tracking are never set up.
            if (AllianceUtils.AreAlliancesUnlocked() == false)
            {
                return;
            }

            var projectTemplate = projectNodeView.ProjectTemplate;

            // Non-relic projects never expire, so they are marked checked at once; relic projects
            // keep polling until CheckExpired returns true.
            this.expiryChecked = projectTemplate.relicProject ? this.CheckExpired() : true;

            if (this.subtitleLabel && projectTemplate != null)
            {
                if (projectTemplate.relicProject)
                {
                    // Relic projects show the name of the relic being challenged; when there is
                    // none, both labels keep their earlier text.
                    var relicData = RelicUtils.GetChallengingRelic(profile);

                    if (relicData != null)
                    {
                        PopulateUtil.Populate(this.nameLabel, Lang.Tran(relicData.name));

                        // Expiry is a Unix timestamp; zero or less means there is no deadline, and
                        // the subtitle is cleared.
                        if (this.projectStatus != null && this.projectStatus.Expiry > 0)
                        {
                            // AddMissingComponent reuses the countdown on the subtitle label when
                            // it is already there.
                            var count = this.subtitleLabel.gameObject.AddMissingComponent<Countdown>();
                            count.SetCountdownLabel(this.subtitleLabel);
                            count.SetDoneTran("relicproj-countdown-done");
                            count.SetFormatTran("relicproj-countdown");
                            count.SetTargetTime(DateUtils.UnixTimeStampToDateTime(this.projectStatus.Expiry));
                        }
                        else
                        {
                            PopulateUtil.Populate(this.subtitleLabel, string.Empty);
                        }
                    }
                }
                else if (projectTemplate.temporary)
                {
                    PopulateUtil.Populate(this.nameLabel, Lang.Tran(projectTemplate.name));

                    if (this.nameLabel != null)
                    {
                        com.torvinex.wolf.liveconfig.TemporaryAllianceProject tap = Config.LiveConfig.GetTemporaryAllianceProjectById(projectTemplate.upgradePath.id);
                        // Temporary projects whose live config entry is still in staging get a
                        // visible prefix on their name.
                        if (tap != null && tap.liveStatus == com.torvinex.wolf.liveconfig.LiveStatus.Staging)
                        {
                            nameLabel.text = "[STAGING]" + nameLabel.text;
                        }
                    }

                    Countdown countdown = this.subtitleLabel.gameObject.AddMissingComponent<Countdown>();
                    countdown.SetCountdownLabel(this.subtitleLabel);

                    AllianceProjectDefaultContextMenu.SetupTemporaryCountdown(countdown, projectTemplate.upgradePath.id);
                }
                else if (projectTemplate.perks != null && projectTemplate.perks.Length > 0)
                {
                    // The first perk decides the subtitle; a perk that is not a value modifier is
                    // swapped for the first perk of the next level, when there is one.
                    PerkTemplate perk = projectTemplate.perks[0];

                    if (!(perk is ValueModifierPerk))
                    {
                        AllianceProjectTemplate next = projectTemplate.GetNextLevel();
                        if (next != null && next.perks != null && next.perks.Length > 0)
                        {
                            perk = next.perks[0];
                        }
                    }

                    if (perk is ValueModifierPerk && alliance != null)
                    {
                        PerkModifierType perkModifierType = (perk as ValueModifierPerk).perkType;

                        int currentCount = 0;
                        uint maxCount = 0;
                        string roleName = null;
                        bool hasRole = false;

                        AllianceMembers allianceMembers = alliance.Members;

                        // Every role config is checked, so if several share the perk type, the
                        // last match sets the count, cap and name.
                        foreach (AllianceRole currentRole in Config.Shared.allianceRoleConfigs)
                        {
                            if (perkModifierType == currentRole.perkModifierType)
                            {
                                currentCount = allianceMembers.GetRoleCount(currentRole);

                                maxCount = allianceMembers.GetMaxRoleCount(currentRole);

                                roleName = AllianceUtils.GetLocalisedFromNumber(currentRole, maxCount);

                                hasRole = true;
                            }
                        }

                        // The member cap perk overrides any role match with the total member count
                        // and member cap.
                        if (perkModifierType == PerkModifierType.AllianceMemberCapAdd)
                        {
                            currentCount = allianceMembers.Members.Count;
                            maxCount = allianceMembers.GetMaxMemberCount();
                            roleName = Lang.Tran("alliance-members", "Members");
                            hasRole = true;
                        }
                        else if (perkModifierType == PerkModifierType.AllianceMaxPortalLevel)
                        {
                            // The max portal level perk only sets a name; hasRole stays as the
                            // role loop left it.
                            roleName = Lang.Tran("alliance-maxportal", "Donations");
                        }
                        else if (roleName == null)
                        {
                            // The project's own associated role supplies the name only when no
                            // role config matched the perk type.
                            if (string.IsNullOrEmpty(roleRef.id) == false)
                            {
                                roleName = Lang.Tran(AllianceUtils.GetNameIdPlural(role));
                            }
                        }

                        if (hasRole)
                        {
                            // With a cap, the fallback pattern gives, for example, 3 members out
                            // of a cap of 5 as "3/5 MEMBERS"; a cap of 0 means the role is not
                            // available yet, so "UNLOCK" plus the role name is shown.
                            if (maxCount > 0)
                            {
                                var repl = new Dictionary<string, string>();
                                repl.Add("num", "" + currentCount);
                                repl.Add("cap", "" + maxCount);
                                repl.Add("role", roleName);

                                this.subtitleLabel.text = Lang.Tran("allianceMap-project-roleInc-subtitle", repl, "[num]/[cap] [role]").ToUpper();
                            }
                            else
                            {
                                var repl = new Dictionary<string, string>();
                                repl.Add("role", roleName);

                                this.subtitleLabel.text = Lang.Tran("allianceMap-project-roleUnlock-subtitle", repl, "Unlock [role]").ToUpper();
                            }
                        }
                        else if (roleName != null)
                        {
                            var repl = new Dictionary<string, string>();
                            repl.Add("role", roleName);

                            this.subtitleLabel.text = Lang.Tran("allianceMap-project-roleImprove-subtitle", repl, "Improve [role]").ToUpper();
                        }
                        else
                        {
                            this.subtitleLabel.text = string.Empty;
                        }
                    }
                    else
                    {
                        this.subtitleLabel.text = string.Empty;
                    }
                }
                else
                {
                    this.subtitleLabel.text = string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// Checks the alliance's current status for the relic project's upgrade path, not the
    /// in-progress status held in projectStatus. It returns true only once server time has passed a
    /// positive expiry.
    /// </summary>
    private bool CheckExpired()
    {
        AllianceMapProjectNodeView nodeView = this.NodeView as AllianceMapProjectNodeView;

        if (nodeView != null)
        {
            AllianceProjectTemplate projectTemplate = nodeView.ProjectTemplate;

            if (projectTemplate.relicProject && this.alliance != null)
            {
                AllianceProjectStatus status = this.alliance.Projects.GetCurrentStatusByUpgradePath(projectTemplate.upgradePath_id);

                if (status != null && status.Expiry > 0)
                {
                    long now = ServerTime.Instance.GetCurrentTimeLong();

                    if (now > status.Expiry)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Does nothing without a rooster; non-project nodes, or a player with no alliance, show 0.
    /// </summary>
    private void UpdateRooster()
    {
        if (this.rooster != null)
        {
            AllianceMapProjectNodeView projectNodeView = this.NodeView as AllianceMapProjectNodeView;
            Alliance alliance = Session.Instance.Profile.Alliance;

            if (projectNodeView && alliance != null)
            {
                bool readyForDonation = alliance.Projects.IsReadyForDonation(projectNodeView.ProjectTemplate);

                this.rooster.Refresh(readyForDonation ? 1 : 0);
            }
            else
            {
                this.rooster.Refresh(0);
            }
        }
    }

    /// <summary>
    /// When the bound status completes, the handlers move to the next in-progress status of the
    /// same template, if any, and the rooster is refreshed against it.
    /// </summary>
    private void UpdateRoosterForCompletedProject()
    {
        AllianceMapProjectNodeView projectNodeView = this.NodeView as AllianceMapProjectNodeView;

        if (this.projectStatus != null)
        {
            this.projectStatus.Updated -= this.UpdateRooster;
            this.projectStatus.Completed -= this.UpdateRoosterForCompletedProject;
        }

        Alliance alliance = Session.Instance.Profile.Alliance;

        if (alliance != null)
        {
            AllianceProjects allianceProjects = alliance.Projects;

            this.projectStatus = allianceProjects.GetInProgressProjectStatus(projectNodeView.ProjectTemplate);

            if (this.projectStatus != null)
            {
                this.projectStatus.Updated += this.UpdateRooster;
                this.projectStatus.Completed += this.UpdateRoosterForCompletedProject;
            }
        }

        this.UpdateRooster();
    }
}
