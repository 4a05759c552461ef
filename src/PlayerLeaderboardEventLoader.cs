using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using com.torvinex.wolf.model;
using com.torvinex.wolf.commands;


internal class PlayerLeaderboardEventLoader : LeaderboardEventLoader<PlayerLeaderBoardItemTO>
{
    private bool playerItemCreated = false;
    private Dictionary<int, List<PlayerLeaderBoardItemTO>> itemsByRewardSectionIndex = new Dictionary<int, List<PlayerLeaderBoardItemTO>>();
    private List<List<PlayerLeaderBoardItemTO>> itemsInRewardSections = new List<List<PlayerLeaderBoardItemTO>>();
    private List<com.torvinex.wolf.config.LeaderboardEventReward> rewardSections = new List<com.torvinex.wolf.config.LeaderboardEventReward>();
    
    public PlayerLeaderboardEventLoader()
    {

    }

    protected override void OnResponse(WolfServiceResp resp)
    {
        PlayerLeaderBoardItemTO me = resp.leaderboard.leaderboard.myItem;
        PlayerLeaderBoardItemTO[] items = resp.leaderboard.leaderboard.items;

        // check to see if the leaderboard results already include our player data
        if ((me != null) && (StickyWidget != null) && (list.Find(x => x.player.profile.clide == me.player.profile.clide) != null))
        {
            // remove self sent down in the leaderboard result itself
            List<PlayerLeaderBoardItemTO> leaderboardItemsList = new List<PlayerLeaderBoardItemTO>(items);
            // Removing self rows shrinks this page, so the prefetch threshold is moved back by the
            // same count to keep cells lined up.
            NextRequestOffset -= leaderboardItemsList.RemoveAll(x => x.player.profile.clide == me.player.profile.clide);
            items = leaderboardItemsList.ToArray();

            // mark that we are adding ourselves as the sticky
            playerItemCreated = true;
        }

        // add results to the list to show the scrolling view
        RecieveNextRequest(items);

        // add ourselves as the burst out of the list element at the top, whether we're in the list or not
        if (me != null && playerItemCreated == false)
        {
            // need to call this before CreateSticky
            UpdatePlayerPosition(me.rewardPosition, me.score);
            LeaderboardItem item = CreateSticky(false);
            
            if (item != null)
            {
                // if rewards are to be skipped (i.e. outside of the rewards range), no rewards text will be displayed on tooltip
                item.PopulateForEvent(leaderboardEvent, me, me.rewardPosition - 1, true, (leaderboardItem) => {
                    
                    // always show the tooltip, whether it's in or out of the rewards range, so that localized text is always displayed
                    if (item.TooltipAnchor != null && item.TooltipAnchor is LeaderboardEventRewardsTooltipAnchor)
                        ((LeaderboardEventRewardsTooltipAnchor)item.TooltipAnchor).ShowTooltip(playerCurrentReward);
                });
            }
        }
    }

    /// <summary>
    /// Called by SendNextRequest when we recieve the response.
    /// </summary>
    /// <param name="queue"></param>
    protected override void RecieveNextRequest(PlayerLeaderBoardItemTO[] queue)
    {
        if (this == null)
        {
            // this is a destroyed leaderboard
            return;
        }

        if (!requesting)
            throw new Exception("Not expecting to RecieveNextRequest.");

        TriggerLoaded();

        loaded = true;
        requesting = false;

        // Rows go both into the flat list, for paging counts, and into reward sections, for
        // display.
        if (queue != null)
        {
            list.AddRange(queue);
            for (int i = 0; i < queue.Length; i++)
            {
                AddItem(queue[i]);
            }
        }

        // Sections are rebuilt from the full dictionary after every page so new rows land in the
        // right tier.
        PointsEventExtension.RebuildSections<PlayerLeaderBoardItemTO>(itemsInRewardSections, rewardSections, itemsByRewardSectionIndex, this.orderedEventRewards);

        if (queue == null || queue.Length < RequestCount)
            reachedEnd = true;
    }

    protected void AddItem(PlayerLeaderBoardItemTO item)
    {
        if (item == null)
            return;

        List<PlayerLeaderBoardItemTO> alliances = null;

        int rank = GetRank(item);
        int score = GetScore(item);
        // A rank and score outside every reward tier still get a section index, and
        // RebuildSections keeps -1 last.
        int sectionIndex = orderedEventRewards.FindLeaderboardEventRewardIndexForRank(rank, score);

        if (itemsByRewardSectionIndex.ContainsKey(sectionIndex))
        {
            alliances = itemsByRewardSectionIndex[sectionIndex];
        }
        else
        {
            alliances = new List<PlayerLeaderBoardItemTO>();
            itemsByRewardSectionIndex.Add(sectionIndex, alliances);
        }

        alliances.Add(item);
    }

    protected int GetRank(PlayerLeaderBoardItemTO item)
    {
        if (item != null)
            return item.rewardPosition;

        return 0;
    }

    protected int GetScore(PlayerLeaderBoardItemTO item)
    {
        if (item != null)
            return item.score;

        return 0;
    }

    public override void AddItems(IList queue)
    {
        // Base skips seeding while a request is in flight, but the items are still added to the
        // sections here.
        base.AddItems(queue);

        // seed the Ones we have

        foreach (object blah in queue)
        {
            if (blah is PlayerLeaderBoardItemTO)
                AddItem((PlayerLeaderBoardItemTO)blah);
        }

        PointsEventExtension.RebuildSections<PlayerLeaderBoardItemTO>(itemsInRewardSections, rewardSections, itemsByRewardSectionIndex, this.orderedEventRewards);

    }

    /// <summary>
    /// Populate the table.
    /// </summary>
    public override void Populate()
    {
        Logger.InfoCh(LogChannels.Ui, "Leaderboard " + GetType() + ".Populate");

        Table.PopulateSections<PlayerLeaderBoardItemTO>(itemsInRewardSections, PopulateSectionHandle, PopulateSectionRowHandle);

        if (list.Count == 0)
        {
            RequestNext();
        }

        if (leaderboardEvent != null && rewardPanel != null)
		{
			rewardPanel.RequestLeaderboardRewards(leaderboardEvent);
		}
    }

    private GameObject PopulateSectionHandle(SAPooledUITable table, int sectionIndex)
    {
        LeaderboardEventSectionCell cell = table.GetPooledInstance<LeaderboardEventSectionCell>(leaderboardSectionPrefab);
        cell.Setup(rewardSections[sectionIndex], -1);
        return cell.gameObject;
    }
    private GameObject PopulateSectionRowHandle(SAPooledUITable table, PlayerLeaderBoardItemTO data, int sectionIndex, int cellIndex)
    {
        LeaderboardItem result = table.GetPooledInstance<LeaderboardItem>(Prefab);

        result.PopulateForEvent(leaderboardEvent, data, cellIndex);
        // Table index of the row counting one header per section: with earlier sections of 3 and 4
        // rows, row 2 of section 2 gives 3 + 1 + 3 + 1 + 4 = 12.
        int modifiedIndex = cellIndex+1;
        if (itemsInRewardSections != null)
        {
            for (int i = 0; i < sectionIndex; i ++)
            {
                modifiedIndex += 1;
                if (itemsInRewardSections[i] != null)
                {
                    modifiedIndex += itemsInRewardSections[i].Count;
                }
            }
        }

        OnPopulatedCellIndex(modifiedIndex);
        return result.gameObject;
    }
}
