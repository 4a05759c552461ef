/*
 * Shows the player's own alliance members as one leaderboard ranked by honour. The first request
 * takes Members if set, or the session alliance's list if already loaded, or loads it
 * asynchronously. It then sorts a copy and hands the whole list to RecieveNextRequest as a single
 * batch.
 */
using System;
using System.Collections.Generic;

using com.torvinex.wolf.model;

internal class MemberLeaderboardLoader : LeaderboardLoader<AllianceMember>
{
    public List<AllianceMember> Members;

    private bool alreadySent;

    public MemberLeaderboardLoader()
    {

    }

    public override string trackingTag
    {
        get
        {
            return "leaderboard_member_tab";
        }
    }

    protected override void SendNextRequest(int offset)
    {
        // Members arrive as one batch, so every request after the first returns here without
        // sending anything.
        if (alreadySent)
            return;
        alreadySent = true;
        Alliance alliance = Session.Instance.MyAlliance;

        if (Members == null && alliance != null && alliance.Members.Loaded)
        {
            Members = alliance.Members.AllMembers;
        }

        if (Members != null)
        {
            SortMembers();
            RecieveNextRequest(Members.ToArray());
        }
        else if (alliance != null)
        {
            alliance.Members.Load(new Action(() =>
            {
                // Unity's null check is true for a destroyed component, so a load result arriving
                // after destruction is dropped.
                if (this != null)
                {
                    Members = alliance.Members.AllMembers;
                    SortMembers();
                    RecieveNextRequest(Members.ToArray());
                }
            }), new Action(OnOffline), -1);
        }
    }

    private void SortMembers()
    {
        // Sorting a new copy leaves the alliance's own member list in its original order.
        Members = new List<AllianceMember>(Members);
        Members.Sort((a, b) =>
        {
            // Descending by honour: for Honor 50 and 80, b minus a is 30, so 80 sorts first.
            return b.Honor - a.Honor;
        });
    }

    protected override UnityEngine.GameObject PopulateTableCell(SAPooledUITable table, AllianceMember data, int cellIndex)
    {
        LeaderboardItem cell = table.GetPooledInstance<LeaderboardItem>(Prefab);
        cell.Populate(data, cellIndex);

        if (OnItemClicked != null)
        {
            cell.SetOnClickCallback(() =>
            {
                OnItemClicked(cell);
            });
        }

        OnPopulatedCellIndex(cellIndex);

        return cell.gameObject;
    }
}
