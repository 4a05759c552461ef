/*
 * Builds and runs the tavern dialog, where the player collects resources from friends. Show adds
 * the dialog only when friend data and friend config exist, fills it through Setup, and swaps the
 * music for the tavern ambience; Close reverses that sound change. Setup splits friends into a
 * ranked first section, which ends with the player and an invite row, and an inactive second
 * section. It also caches values that the row callbacks and TavernCollectItem read later. The
 * static helpers decide whether collecting is available, compute the reward and send Facebook
 * invites.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System;

using Ranking = com.torvinex.wolf.model.PlayerRankingModel.Ranking;

using com.torvinex.wolf.model;
using com.torvinex.wolf.config;

using ArrayUtils = System.Array;

using JsonReader = JsonFx.Json.JsonReader;

public class TavernCollectDialog : BaseDialog
{
	[SerializeField]
	SAPooledUITable contentTable;
	
	[SerializeField]
	TavernCollectSection sectionPrefab;

	[SerializeField]
	TavernCollectItem itemPrefab;

	[SerializeField]
	public UIPanel floaterPanel;

	/// <summary>
	/// Snapshot taken in Setup: the time used to judge harvest cooldowns on every row, and the
	/// number of leading first-section rows that get a rank.
	/// </summary>
	long cachedTimeStamp;
	int cachedMaxPosition;
	string[] cachedInactiveFBList;

	public static void Show () {
		GameObject go = (GameObject)ResourceLoader.Instance.Load (Config.UIConfig.tavernCollectDialog, false);
		if (go != null) {
			
			UserProfile profile = Session.Instance.Profile;
			FriendsCollectionTO friendsTO = profile.Friends.friendsTO;
			FriendConfig cfg = Config.Shared.globals.friendConfig;
			
			if (friendsTO != null && friendsTO.friends != null && cfg != null) {
				TavernCollectDialog dialog = RootUI.AddDialogPrefab<TavernCollectDialog> (go);
				dialog.Setup (friendsTO.friends, cfg);
				Sound.PostEvent("amb_tavern", dialog.gameObject);
				Sound.PauseMusic();
			}
		}
	}
	
	void Setup (FriendTO[] friends, FriendConfig friendConfig) {
		List<FriendTO> inactive = new List<FriendTO>();
		List<FriendTO> active = new List<FriendTO>();
		List<FriendTO> pooled = new List<FriendTO>();
		
		FriendTO player = null;
		
		var profile = Session.Instance.Profile;
		long currentTime = ServerTime.Instance.GetCurrentTimeLong();
		
		// The player's own entry is held back so it can be placed after the ranked friends. Others
		// go to active if harvested within the refresh interval, to inactive if last online longer
		// ago than friendActive, and otherwise to pooled. A recent harvest wins even for a friend
		// who has been offline.
		foreach (var friend in friends) {
			if (friend.clide == profile.Clide) {
				player = friend;
				continue;
			}
			
			bool isActive = true;
			if (currentTime - friend.lastHarvestTime < friendConfig.harvestFriendsRefreshInterval) {
				
				active.Add(friend);
				isActive = true;
				
			} else if (currentTime - friend.lastOnlineTime > friendConfig.friendActive){
				
				inactive.Add(friend);
				isActive = false;
				
			} else {
				
				pooled.Add(friend);
				isActive = true;
			}

			Analytics.TrackEvent ("tavern.friends",
			                      new System.Collections.Generic.Dictionary<string, string>() {
				{"FacebookId", friend.facebookId},
				{"active_flag", isActive.ToString()}
			});
		}
		
		FriendComparer comp = new FriendComparer();
		inactive.Sort(comp);
		active.Sort(comp);
		pooled.Sort(comp);
		
		int activeCount = active.Count;
		int pooledCount;
		if (activeCount > 0) {
			int pooledAvailable = pooled.Count + activeCount;
			
			// Ranks at least every active friend and at most the larger of the configured maximum
			// and the active count, capped by all candidates. Example: maximum 5, 2 active and 6
			// pooled gives min(max(5,2),8) = 5. The active friends are placed first and the first
			// 5 of the 8 entries are re-sorted by castle level, so ranks can mix active and pooled
			// friends.
			int numTopFriend = Mathf.Min(Mathf.Max(ConfigUtils.Resolve(friendConfig.harvestTopFriendsMax), activeCount), pooledAvailable);
			
			pooled.InsertRange(0, active);
			pooled.Sort(0, numTopFriend, comp);
			
			pooledCount = numTopFriend;
		}
		else {
			pooledCount = Mathf.Min(ConfigUtils.Resolve(friendConfig.harvestTopFriendsMax), pooled.Count);
		}
		
		if (player != null) {
			// The player lands directly after the ranked block and is counted in it. In the
			// example above the player sits at index 5 with rank 6, and the null invite row
			// follows at index 6.
			pooled.Insert(pooledCount, player);
			pooledCount++;
		}
		
		// invite row
		pooled.Insert(pooledCount, null);
		
		List<List<FriendTO>> tableData = new List<List<FriendTO>>();
		tableData.Add(pooled);
		tableData.Add(inactive);
		
		cachedMaxPosition = pooledCount;
		cachedTimeStamp = currentTime;
		cachedInactiveFBList = inactive.Select(x => x.facebookId).ToArray();
		
		contentTable.PopulateSections<FriendTO>(tableData, PopulateSectionHandle, PopulateSectionRowHandle);
	}
	
	private GameObject PopulateSectionHandle (SAPooledUITable table, int sectionIndex) {
		TavernCollectSection item = table.GetPooledInstance<TavernCollectSection>(sectionPrefab);
		item.Setup(sectionIndex == 0);
		return item.gameObject;
	}
	
	private GameObject PopulateSectionRowHandle (SAPooledUITable table, FriendTO item, int sectionIndex, int rowIndex) {
		TavernCollectItem control = table.GetPooledInstance<TavernCollectItem>(itemPrefab);
		
		// Only first-section rows inside the ranked block get a position; -1 tells the row to show
		// no rank and no collect button.
		int position = -1;
		if (sectionIndex == 0 && rowIndex < cachedMaxPosition) {
			position = rowIndex;
		}
		
		control.Setup(this, item, cachedTimeStamp, position, sectionIndex == 0);
		return control.gameObject;
	}

	public string[] GetInactiveFBList () {
		return cachedInactiveFBList;
	}

	/// <summary>
	/// Static, so once a reminder has been sent the message buttons stay disabled in later dialogs
	/// as well.
	/// </summary>
	public static bool FacebookReminderShown = false;

	public void OnMessageSent () {
		// need to update all entries! - to reflect visibility state swtiches correctly.
		FacebookReminderShown = true;
		int total = contentTable.NumberOfCells;
		// UpdateMessageButton changes only rows that are currently showing the inactive node, so
		// any other cells reached here are left as they are.
		for (int i = cachedMaxPosition + 2; i < total; i++) { // start at +2 to exclude the normal active players
			GameObject cell = contentTable.GetCell(i);
			if (cell != null) {
				TavernCollectItem item = cell.GetComponent<TavernCollectItem>();
				if (item != null) {
					item.UpdateMessageButton();
				}
			}
		}
	}

	public override void Close ()
	{
		Sound.PostStopEvent("amb_tavern", gameObject);
		Sound.ResumeMusicIfEnabled();
		base.Close ();
	}

	class FriendComparer : System.Collections.Generic.IComparer<FriendTO> {
		/// <summary>
		/// Orders by castle level descending and breaks ties with string.Compare on clide. For
		/// levels 7 and 4 it returns 4 - 7 = -3, which puts the level 7 friend first.
		/// </summary>
		public int Compare(FriendTO a, FriendTO b) {
			if (b.castleLevel == a.castleLevel) {
				return string.Compare(a.clide, b.clide);
			} else {
				return b.castleLevel - a.castleLevel;
			}
		}
	}

	public static void SendInvite () {
		Transition.Lock transition = Transition.Show(TransitionType.QuickLoad);
		
	    // The title is passed only when a translation for it exists; otherwise FB.AppRequest gets
	    // null.
	    string facebookTitle = Lang.HasTran("fb-invite-title", false) ? LangLocaliseTest.PostProcessUILabel(null, Lang.Tran ("fb-invite-title"), false) : null;
		string facebookMessage = LangLocaliseTest.PostProcessUILabel(null, Lang.Tran ("fb-invite-message"), false);
		
		FB.AppRequest(
			message: facebookMessage,
			title: facebookTitle,
			filters: new System.Collections.Generic.List<object>() { "app_non_users" },
			callback: delegate (FBResult result) {
			transition.Release();
			
			var repliedSuccessful = string.IsNullOrEmpty(result.Error);
			
			if (repliedSuccessful) {
				var arrayResult = JsonReader.Deserialize(result.Text) as System.Collections.IDictionary;
				var repliedList = arrayResult["to"] as System.Collections.IList;
				if (repliedList != null) {
					foreach (var reply in repliedList) {
						Analytics.TrackEvent ("tavern.nudge", new System.Collections.Generic.Dictionary<string, string>() {
							{"FacebookId", reply.ToString()}
						});
					}
				}
			}
		});
	}

	/// <summary>
	/// True when the player's own entry is off cooldown, or when fewer friends than the configured
	/// maximum are on cooldown and at least one other friend was online within friendActive.
	/// Missing friend data or config gives false.
	/// </summary>
	public static bool IsCollectAvailable() {
		UserProfile profile = Session.Instance.Profile;
		FriendsCollectionTO friendsTO = profile.Friends.friendsTO;
		FriendConfig cfg = Config.Shared.globals.friendConfig;
		
		if (friendsTO != null && friendsTO.friends != null && cfg != null) {
			int active = 0;
			int pooled = 0;
			var friends = friendsTO.friends;
			
			long currentTime = ServerTime.Instance.GetCurrentTimeLong();
			foreach (var friend in friends) {
				
				bool recentlyCollected = currentTime - friend.lastHarvestTime < cfg.harvestFriendsRefreshInterval;
				
				if (friend.clide == profile.Clide && !recentlyCollected) {
					return true;
				}
				
				// Recently harvested friends count as active; others count only when online within
				// friendActive, matching the split Setup uses.
				if (recentlyCollected) {
					active++;
				} else if (currentTime - friend.lastOnlineTime < cfg.friendActive) {
					pooled++;
				}
			}

			if (active < ConfigUtils.Resolve(cfg.harvestTopFriendsMax) && pooled > 0) {
				return true;
			}

			return false;
		}
		
		return false;
	}

	public static int GetResourceAmount (FriendConfig friendConfig, int castleLevel) {
		// Integer division, floored at 1. Example: base level 10, increment 5 and castle level 27
		// give 17 / 5 = 3; castle level 12 gives 2 / 5 = 0, which is raised to 1.
		int ratio = Mathf.Max((castleLevel - friendConfig.harvestBaseCastleLevel) / friendConfig.harvestCastleLevelIncrement, 1);
		return ratio;
	}
}
