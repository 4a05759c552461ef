/*
 * Holds the alliance map node component and the role node overlay. A node carries its type, which
 * drives the overlay highlight and name keys, and can play a bounce animation. The role overlay
 * shows a selected state and sets its zoom threshold whenever the portrait on the same object
 * refreshes, so chosen roles stay visible at every zoom level.
 */
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// Alliance map node view.
/// </summary>
[DisallowMultipleComponent]
public class AllianceMapNodeView : BaseMapNodeView
{
    public AllianceMapNodeType NodeType;

    /// <summary>
    /// Kept so that each bounce passes the previous sequence back to TileViewUtils.
    /// </summary>
    Holoville.HOTween.Sequence bounceSeq;

    public void DoBounceAnimation()
    {
        this.bounceSeq = TileViewUtils.DoBounceAnimation(transform, bounceSeq, 1.2f, 0.3f);
    }
}

/// <summary>
/// AllianceMapRoleNodeOverlayUI.
/// Used to display additional information on a role node displayed on the Alliance map.
/// </summary>
[RequireComponent(typeof(AllianceRolePortrait))]
public class AllianceMapRoleNodeOverlayUI : AllianceMapNodeOverlayUI
{
    [SerializeField] GameObject selectedState;

    AllianceRolePortrait portrait;

    protected override void Awake()
    {
        base.Awake();

        this.SetSelectedState(false);

        this.portrait = GetComponent<AllianceRolePortrait>();

        if (this.portrait != null)
        {
            // Every portrait refresh recomputes whether this role stays visible when zoomed out.
            this.portrait.OnRefresh = this.Changed;
        }
    }

    public void SetSelectedState(bool selected)
    {
        GameObjectUtils.SetActiveIfExists(this.selectedState, selected);
    }

    public bool ShouldShowTopLevel()
    {
        // True only for an empty portrait showing a role other than the default role.
        if (this.portrait != null &&
            this.portrait.CurrentState == AllianceRolePortrait.EState.Empty &&
            this.portrait.Role != null &&
            this.portrait.Role.id != AllianceUtils.GetDefaultRole().id)
        {
            return true;
        }

        return false;
    }

    private void Changed()
    {
        bool showAtTopLevel = false;

        if (this.portrait != null)
        {
            // The player's own portrait is always shown at top level; other roles ask
            // AllianceMapUI.Current.
            if ((this.portrait.CurrentMember != null) && (Session.Instance.Profile.Clide == this.portrait.CurrentMember.Clide) )
            {
                showAtTopLevel = true;
            }
            else if (this.portrait.Role != null)
            {
                showAtTopLevel = AllianceMapUI.Current.ShouldShowRoleAtTopLevel(this.portrait.Role.id, this);
            }
        }

        // A zero threshold turns fading off so the overlay is always visible; any positive value
        // lets the base class apply the global role threshold.
        this.SetZoomThreshold( showAtTopLevel ? 0f : GameFeatures.Instance.Map_AllianceZoomThreshold_Role );
    }
}
