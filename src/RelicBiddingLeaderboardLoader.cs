/*
 * Shows alliances ranked for a relic, split into two sections: alliances within the number going
 * to war, and all others. Populate does nothing until SetRelicData supplies the relic war state,
 * so that call starts the first request. Each page is appended to list, each alliance is filed by
 * rank into itemsBySectionIndex, and RebuildSections turns that map into the ordered lists the
 * sectioned table draws. The requesting alliance appears in the sticky row with its colliders
 * disabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using comms;
using com.torvinex.wolf.model;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using System.Linq;
using UnityEngine;

class RelicBiddingLeaderboardLoader : LeaderboardLoader<AllianceSearchTO>
{

    /// <summary>
    /// Maps a section index (0 for alliances in play, 1 for the rest) to the alliances filed there.
    /// </summary>
    private Dictionary<int, List<AllianceSearchTO>> itemsBySectionIndex = new Dictionary<int, List<AllianceSearchTO>>();
    
    [SerializeField]
    private bool setItemWidths;
    [SerializeField]
    private GameObject alliancesInPlaysectionPrefab;
    [SerializeField]
    private GameObject otherAlliancesSectionPrefab;

    /// <summary>
    /// Ordered, non-empty section lists rebuilt from itemsBySectionIndex; a list's position here is
    /// its sectionIndex in the table.
    /// </summary>
    private List<List<AllianceSearchTO>> itemsInSections = new List<List<AllianceSearchTO>>();
    
    private RelicWarStateTO relicWarState;
    public RelicBiddingLeaderboardLoader()
    {

    }
    
	public override string trackingTag
	{
        get 
		{
            return "relic_donation_leaderboard";
		}
	}

    public override bool HasSearchFeature()
    {
        return true;
    }
    
    public void SetRelicData(RelicWarStateTO _relicWarState)
    {
        relicWarState = _relicWarState;
        // Populate ignores calls while relicWarState is null, so this call is what triggers the
        // first load.
        Populate();
    }
    
    public override void OnSearchClicked()
    {
        RootUI.Instance.CloseCurrentDialog();
        SearchAllianceDialog.Show();
    }

    protected override void SendNextRequest(int offset)
    {
        GetLeaderboardCommand cmd = new GetLeaderboardCommand();
        cmd.Type = Type;
        cmd.Offset = offset;
        cmd.Count = RequestCount;
        if (Type == LeaderboardType.RelicDonations) 
        {
            // Only the relic donation board is filtered by relic id.
            cmd.RelicId = relicId;
        }
        cmd.Execute(OnResponse, OnOffline);
    }

    private void OnResponse(WolfServiceResp resp)
    {
        List<AllianceSearchTO> leaderboardItems = new List<AllianceSearchTO>();
        foreach (AllianceSearchTO item in resp.leaderboard.leaderboard.allianceItems)
        {
            leaderboardItems.Add(item);
        }

        // Appending the page clears the requesting flag and rebuilds the sections before the
        // sticky row is set up.
        RecieveNextRequest(leaderboardItems.ToArray());

        AllianceSearchTO me = resp.leaderboard.leaderboard.myAllianceItem;
        if (me != null)
        {
            // Passing true disables the sticky row's colliders, so the own-alliance row can't be
            // clicked.
            LeaderboardItem item = CreateSticky(true);
            if (item != null)
            {
                item.SetLeaderboardType(this.Type);
                if(!String.IsNullOrEmpty(relicId))
                {
                    item.SetRelicId(relicId);
                }
                // Subtracting one passes position 1 as index 0, in line with the table's cell
                // indices.
                item.Populate(me, me.position - 1, false, null, true);

                //This is the sticking item
                if(setItemWidths)
                {
                    // When setItemWidths is set, the sticky row is matched to the table width, as
                    // the section rows are.
                    item.SetWidth(Table.width);
                }
            }
        }

        // Listeners are notified after every page, whether or not it carried the alliance's own
        // entry.
        OnLeaderboardUpdated();
    }

    /// <summary>
    /// Called by SendNextRequest when we recieve the response.
    /// </summary>
    /// <param name="queue"></param>
    protected override void RecieveNextRequest(AllianceSearchTO[] queue)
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

        list.AddRange(queue);

        if (queue != null)
        {
            for (int i = 0; i < queue.Length; i++)
            {
                AddItem(queue[i]);
            }
        }

        // Sections are rebuilt after every page, so itemsInSections covers all alliances received
        // so far.
        this.RebuildSections<AllianceSearchTO>(itemsInSections, itemsBySectionIndex);

        // A page shorter than RequestCount, or no page at all, marks the end, after which
        // RequestNext stops sending.
        if (queue == null || queue.Length < RequestCount)
            reachedEnd = true;
    }
    
    private int GetNumAlliancesToGotoWar()
    {
        if (relicWarState == null)
        {
            // Without war state, or with no current holder, all numAlliancesInWar slots are open.
            return (int)Config.Shared.relicConfig.numAlliancesInWar;
        }
        
        if (relicWarState.currentHolder == null)
        {
            return (int)Config.Shared.relicConfig.numAlliancesInWar;
        }
        
        // A current holder takes one war slot, so one fewer alliance qualifies. For example, with
        // numAlliancesInWar 4, ranks up to 3 are in play.
        return (int)Config.Shared.relicConfig.numAlliancesInWar - 1;
    }

    protected void AddItem(AllianceSearchTO item)
    {
        if (item == null)
            return;

        List<AllianceSearchTO> alliances = null;

        // The section is fixed when the item is added, so a later SetRelicData doesn't move
        // alliances already filed.
        int numInPlay = GetNumAlliancesToGotoWar();
        int rank = GetRank(item);
        int sectionIndex = 0;
        // Ranks above the in-play count go to section 1; a rank equal to it stays in section 0.
        if (rank > numInPlay)
        {
            sectionIndex = 1;
        }

        if (itemsBySectionIndex.ContainsKey(sectionIndex))
        {
            alliances = itemsBySectionIndex[sectionIndex];
        }
        else
        {
            alliances = new List<AllianceSearchTO>();
            itemsBySectionIndex.Add(sectionIndex, alliances);
        }

        alliances.Add(item);
    }

    public override void AddItems(IList queue)
    {
        // The base call appends to list only when no request is in flight, while the loop below
        // files the items into sections in both cases.
        base.AddItems(queue);

        // seed the Ones we have

        foreach (object blah in queue)
        {
            if (blah is AllianceSearchTO)
                AddItem((AllianceSearchTO)blah);
        }

        this.RebuildSections<AllianceSearchTO>(itemsInSections, itemsBySectionIndex);
    }

    protected int GetRank(AllianceSearchTO item)
    {
        if (item != null)
            return item.position;

        return 0;
    }

    public void RebuildSections<T>(List<List<T>> itemsInSections, Dictionary<int, List<T>> itemsBySectionIndex)
    {
        itemsInSections.Clear();

        // Keys are sorted ascending so that sections draw in index order.
        List<int> rankIndexList = new List<int>(itemsBySectionIndex.Keys);
        rankIndexList.Sort((a, b) =>
        {
            return a.CompareTo(b);
        });
        
        if (rankIndexList.Count > 0 )
        {
            // A -1 key sorts first, so it is moved to the end to put that section last. AddItem
            // here only makes keys 0 and 1.
            if (rankIndexList[0] == -1)
            {
                rankIndexList.RemoveAt(0);
                rankIndexList.Add(-1);
            }
        }

        for (int i = 0; i < rankIndexList.Count; i++)
        {
            int rankIndex = rankIndexList[i];
            List<T> itemList = itemsBySectionIndex[rankIndex];
            // Null or empty lists are skipped, so they get no section in the table.
            if (itemList != null && itemList.Count > 0)
            {
                itemsInSections.Add(itemList);
            }
        }
    }

    /// <summary>
    /// Populate the table.
    /// </summary>
    public override void Populate()
    {
        // Start and OnEnable call this before the war state may be known. Returning here delays
        // both the table build and the first request until SetRelicData.
        if (relicWarState == null)
        {
            Debug.Log("<color=cyan>Ignoring populate as not got relicWarState yet</color>");
            return;
        }
        
        Logger.InfoCh(LogChannels.Ui, "Leaderboard " + GetType() + ".Populate");
        
        // Header cells come from PopulateSectionHandle and row cells from
        // PopulateSectionRowHandle, one section per list in itemsInSections.
        Table.PopulateSections<AllianceSearchTO>(itemsInSections, PopulateSectionHandle, PopulateSectionRowHandle);

        if (list.Count == 0)
        {
            RequestNext();
        }
    }

    protected override GameObject PopulateTableCell(SAPooledUITable table, AllianceSearchTO data, int cellIndex)
    {
        //Is never used, the sections handle the cell population
        return null;
    }
    
    private GameObject PopulateSectionHandle(SAPooledUITable table, int sectionIndex)
    {
        // Section 0 gets the in-play header; any other index gets the header for other alliances.
        if (sectionIndex == 0)
        {
            return table.GetPooledInstance(alliancesInPlaysectionPrefab);
        }
        else
        {
            return table.GetPooledInstance(otherAlliancesSectionPrefab);
        }
    }
    
    private GameObject PopulateSectionRowHandle(SAPooledUITable table, AllianceSearchTO data, int sectionIndex, int cellIndex)
    {
        LeaderboardItem result = table.GetPooledInstance<LeaderboardItem>(Prefab);
        result.SetLeaderboardType(Type);
        // Each row gets onJoined, which closes all open dialogs.
        result.Populate(data, cellIndex, false, onJoined);

        if (!String.IsNullOrEmpty(relicId))
        {
            result.SetRelicId(relicId);
        }
        
        if(setItemWidths)
        {
            result.SetWidth(Table.width);
        }
        
        // Converts the row's index within its section to its position in the whole table, counting
        // one header per section. For example, a row with cellIndex 2 in section 1, after a
        // section 0 of 3 rows, gives 2 + 1 + 1 + 3 = 7.
        int modifiedIndex = cellIndex+1;
        if (itemsInSections != null)
        {
            for (int i = 0; i < sectionIndex; i ++)
            {
                modifiedIndex += 1;
                if (itemsInSections[i] != null)
                {
                    modifiedIndex += itemsInSections[i].Count;
                }
            }
        }
        
        // The base class compares this flattened index against the loaded count to decide whether
        // to fetch the next page.
        OnPopulatedCellIndex(modifiedIndex);
        return result.gameObject;
    }
    
    private void onJoined()
    {
        RootUI.Instance.CloseAllDialogs();
    }
}
