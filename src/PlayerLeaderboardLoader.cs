/*
 * Pulls player leaderboard pages from the server in batches of RequestCount, starting at the
 * number of rows already held. Each response is appended through RecieveNextRequest. When the
 * response includes the player's own entry, that entry is shown in the sticky row at the top.
 */
using System;
using UnityEngine;

using comms;
using com.torvinex.wolf.model;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

internal class PlayerLeaderboardLoader : LeaderboardLoader<PlayerLeaderBoardItemTO>
{
    public PlayerLeaderboardLoader()
    {

    }

    public override string trackingTag
    {
        get
        {
            return "leaderboard_player_tab";
        }
    }


    protected override void SendNextRequest(int offset)
    {
        GetLeaderboardCommand cmd = new GetLeaderboardCommand();
        cmd.Type = this.Type;
        cmd.Offset = offset;
        cmd.Count = RequestCount;
        cmd.Execute(OnResponse, OnOffline);
    }

    private void OnResponse(WolfServiceResp resp)
    {
        this.RecieveNextRequest(resp.leaderboard.leaderboard.items);

        PlayerLeaderBoardItemTO me = resp.leaderboard.leaderboard.myItem;
        if (me != null)
        {
            // CreateSticky builds the sticky only once and returns it on later calls, so it is
            // repopulated with each page's myItem. Passing false keeps its colliders enabled.
            LeaderboardItem item = CreateSticky(false);
            if (item != null)
            {
                if (Type == LeaderboardType.PlayerHonour && me != null)
                {
                    // For the honour board, the score shown is the locally held honour resource,
                    // replacing the value in the response.
                    int playerHonour = Session.Instance.Profile.Resources.Get(ResourceType.Honour);
                    me.score = playerHonour;
                }

                item.SetLeaderboardType(this.Type);
                // Subtracting one passes position 1 as index 0, in line with the table's cell
                // indices.
                item.Populate(me, me.position - 1, true);

                ButtonSymbol buttonSymbol = item.gameObject.GetComponent<ButtonSymbol>();
                if (buttonSymbol != null)
                {
                    // Clearing the click target and function name stops the sticky row from
                    // invoking a click handler.
                    buttonSymbol.ClickTarget = null;
                    buttonSymbol.ClickFunctionName = null;
                }
            }
        }
    }

    protected override GameObject PopulateTableCell(SAPooledUITable table, PlayerLeaderBoardItemTO data, int cellIndex)
    {
        LeaderboardItem result = table.GetPooledInstance<LeaderboardItem>(Prefab);
        result.SetLeaderboardType(Type);
        result.Populate(data, cellIndex, false);

        // Lets the base class request the next page once this index nears the end of the loaded
        // list.
        OnPopulatedCellIndex(cellIndex);

        return result.gameObject;
    }
}
