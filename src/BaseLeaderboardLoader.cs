using System;
using System.Collections;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>
/// Non-generic face of a leaderboard loader, so dialogs can seed, search and watch any leaderboard:
/// Loaded fires when the first page arrives, Failed when the request could not be made.
/// </summary>
public abstract class BaseLeaderboardLoader : MonoBehaviour
{
	public LeaderboardType Type;

	public event Action Loaded;
	public event Action Failed;

	/// <summary>Seeds the leaderboard with items already known (for example from a previous screen).</summary>
	public abstract void AddItems(IList queue);

	/// <summary>Whether the leaderboard screen offers a search button.</summary>
	public virtual bool HasSearchFeature()
	{
		return false;
	}

	public virtual void OnSearchClicked()
	{
	}

	protected void TriggerLoaded()
	{
		if (Loaded != null)
		{
			Loaded();
		}
	}

	protected void TriggerFailed()
	{
		if (Failed != null)
		{
			Failed();
		}
	}
}
