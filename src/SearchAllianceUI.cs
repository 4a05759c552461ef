/*
 * Start hooks the search button and runs an empty search, so the list opens with the server's
 * recommended alliances. Each search records its term in pendingTerm, and OnResponse drops any
 * reply for another term or one that arrives after the component is destroyed. Accepted replies
 * refill the pooled results table with LeaderboardItem cells, and each cell's click starts a join
 * request for its alliance.
 */
using System.Collections.Generic;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;
using UnityEngine;

/// <summary>
/// The search part of the alliance search dialog: sends the typed term to the server and lists the
/// alliances found; tapping one asks to join it.
/// </summary>
public class SearchAllianceUI : MonoBehaviour
{
	public UIInput SearchInput;
	public ButtonSymbol SearchButton;
	public SAPooledUITable ResultsTable;
	public LeaderboardItem ItemPrefab;
	public UILabel StatusLabel;
	/// <summary>
	/// The trimmed term must be at least this long. The startup search skips the check because
	/// Start calls Search directly.
	/// </summary>
	public int MinSearchLength = 1;

	/// <summary>
	/// Latest term sent. If "wolf" and then "wolves" are sent before the first reply, the "wolf"
	/// reply is ignored.
	/// </summary>
	private string pendingTerm;

	private void Start()
	{
		if (SearchButton != null)
		{
			SearchButton.ResetOnClick(b => SearchClicked());
		}
		// An empty search lists alliances the server suggests.
		Search(string.Empty);
	}

	public void SearchClicked()
	{
		string term = SearchInput != null ? SearchInput.value.Trim() : string.Empty;
		if (term.Length < MinSearchLength)
		{
			PopulateUtil.Populate(StatusLabel, Lang.Tran("alliance-search-too-short", "Type a longer name to search"));
			return;
		}
		Search(term);
	}

	private void Search(string term)
	{
		pendingTerm = term;
		PopulateUtil.Populate(StatusLabel, Lang.Tran("alliance-search-searching", "Searching..."));
		if (term.Length == 0)
		{
			new comms.GetAllianceRecommendationsCommand().Execute(resp => OnResponse(term, resp), OnOffline);
			return;
		}
		comms.SearchAllianceCommand.Request(term, resp => OnResponse(term, resp), OnOffline);
	}

	/// <summary>The found (or recommended) alliances come in a leaderboard body (alliance search items).</summary>
	private void OnResponse(string term, WolfServiceResp resp)
	{
		// A destroyed Unity component compares as false, so a late reply never touches freed UI.
		if (!this || term != pendingTerm)
		{
			return;
		}
		var items = new List<AllianceSearchTO>();
		if (resp != null && resp.leaderboard != null && resp.leaderboard.leaderboard != null && resp.leaderboard.leaderboard.allianceItems != null)
		{
			items.AddRange(resp.leaderboard.leaderboard.allianceItems);
		}
		PopulateUtil.Populate(StatusLabel, items.Count == 0 ? Lang.Tran("alliance-search-none", "No alliances found") : string.Empty);
		if (ResultsTable != null && ItemPrefab != null)
		{
			ResultsTable.Populate<LeaderboardItem, AllianceSearchTO>(ItemPrefab, items, (cell, item) =>
			{
				// Each cell is given its item's position in the result list.
				cell.Populate(item, items.IndexOf(item), false);
				cell.SetOnClickCallback(() => JoinClicked(item));
			});
		}
	}

	private void OnOffline()
	{
		if (this)
		{
			PopulateUtil.Populate(StatusLabel, Lang.Tran("alliance-search-offline", "Can't search while offline"));
		}
	}

	private void JoinClicked(AllianceSearchTO item)
	{
		if (item == null || item.alliance == null)
		{
			return;
		}
		// The join command takes an Alliance model, so one is built from the search item's data.
		var alliance = new Alliance(item.alliance.id);
		alliance.PopulateFromTO(item.alliance);
		comms.RequestJoinAllianceCommand.StartCoroutine(alliance);
	}
}
