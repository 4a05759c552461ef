/*
 * Feeds an alliance leaderboard table from server pages. SendNextRequest builds a
 * GetLeaderboardCommand for the current Type and offset, and adds the relic id only for relic
 * donation boards. OnResponse hands the page's alliance items to the base loader. When the
 * response has the player's own alliance, it also builds a sticky row for it, and then signals the
 * update. PopulateTableCell fills each pooled row with the same type, relic id and optional width,
 * and wires the join callback so that joining closes every dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using com.torvinex.wolf.model;
using com.torvinex.wolf.commands;

class AllianceLeaderboardLoader : LeaderboardLoader<AllianceSearchTO> {

    [SerializeField] bool setItemWidths = false;

    public override string trackingTag {
        get { return "alliance_leaderboard"; }
    }

    public override bool HasSearchFeature() {
        return true;
    }

    public override void OnSearchClicked() {
        RootUI.Instance.CloseCurrentDialog();
        SearchAllianceDialog.Show();
    }

	protected override void SendNextRequest(int offset) {
		var command = new comms.GetLeaderboardCommand {
			Type = Type,
			Offset = offset,
			Count = RequestCount
		};
		if ( Type == com.torvinex.wolf.config.LeaderboardType.RelicDonations ) {
			command.RelicId = relicId;
		}
		command.Execute(OnResponse, OnOffline);
	}

    void OnResponse(WolfServiceResp resp) {
        var items = new List<AllianceSearchTO>();
        foreach (var aTO in resp.leaderboard.leaderboard.allianceItems) {
            items.Add(aTO);
        }
        RecieveNextRequest(items.ToArray());

		var mine = resp.leaderboard.leaderboard.myAllianceItem;
		if ( mine != null ) {
			var item = CreateSticky(true);
			if ( item != null ) {
                item.SetLeaderboardType(Type);
                if (!string.IsNullOrEmpty(relicId)) {
                    item.SetRelicId(relicId);
                }
                // Server positions start at 1 while rows are indexed from 0, so position 5 is
                // shown as index 4. The sticky row passes no join callback.
                item.Populate(mine, mine.position - 1, false, null, true);
                if ( setItemWidths ) {
                    item.SetWidth(Table.width);
                }
			}
		}

        OnLeaderboardUpdated();
    }

    protected override GameObject PopulateTableCell(SAPooledUITable table, AllianceSearchTO data, int cellIndex) {
        var item = table.GetPooledInstance<LeaderboardItem>(Prefab);
        item.SetLeaderboardType(Type);
        if (!string.IsNullOrEmpty(relicId)) {
            item.SetRelicId(relicId);
        }
        item.Populate(data, cellIndex, false, onJoined, false);
        if ( setItemWidths ) {
            item.SetWidth(Table.width);
        }
        OnPopulatedCellIndex(cellIndex);
        return item.gameObject;
    }

    void onJoined() {
        RootUI.Instance.CloseAllDialogs();
    }
}
