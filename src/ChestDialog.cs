/*
 * Runs the chest-opening dialog. A static entry point loads the dialog prefab and picks ordinary
 * or video mode, then Setup fills the reward pool, wires the buttons and chest events, and sets
 * the title. Until opening starts, Update keeps spawning ChestContents items that travel along
 * contentPath, each showing the next reward from a rotating pool. OpenStarted stops the spawning
 * and makes the items disappear. When the chest item raises Opened, the reward dialog appears and
 * a repeat button offers to open an owned copy or buy another; if neither can be set up, the
 * dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using comms;
using comms.server;
using com.torvinex.wolf.model;
using com.torvinex.wolf.liveconfig;

public sealed class ChestDialog : BasicDialog
{
	
	
	/// <summary>
	/// Seconds each content item takes to travel the path, passed to StartOnPath; divided by
	/// appearRate to decide how many items are prefilled on the first Update.
	/// </summary>
	[SerializeField] private float animationTime = 8f;
	/// <summary>
	/// Seconds between new content items. With the defaults, 8 / 0.8 gives 10 items on the first
	/// frame.
	/// </summary>
	[SerializeField] private float appearRate = 0.8f;
	
	[SerializeField][Optional] private UILabel title;

	/// <summary>
	/// Z component of the offset handed to RewardDialog.Show when the chest finishes opening.
	/// </summary>
	[SerializeField][Optional] private float openVfxOffset = -1f;
	
	[SerializeField][Optional] private ChestItem chestItem;
	[SerializeField][Optional] private ButtonSymbol openButton;
	[SerializeField][Optional] private ButtonSymbol videoButton;
	[SerializeField][Optional] private ButtonSymbol repeatButton;
	[SerializeField][Optional] private ButtonSymbol repeatButtonWithCost;
	[SerializeField][Optional] private ButtonSymbol closeButton;
	
	[SerializeField] private ResourceAmountSymbol repeatCost;
	
	[SerializeField][Optional] private GameObject chestContentsPrefab;
	
	/// <summary>
	/// Waypoints for content items; a new item is placed at the first waypoint before it starts
	/// moving.
	/// </summary>
	[SerializeField][Optional] private List<Transform> contentPath;
	
	/// <summary>
	/// In video mode this is replaced by the ad result before the chest is forced open, so OnOpened
	/// shows the reward actually granted.
	/// </summary>
	private RewardTO reward;
	
	/// <summary>
	/// Rotating display queue: AddNextPossibleReward takes from the front and puts accepted rewards
	/// back at the end.
	/// </summary>
	private List<BaseReward> possibleRewards;
	/// <summary>
	/// Pool of spawned items; an item is reused once IsAvailable reports true, otherwise a new one
	/// is instantiated.
	/// </summary>
	private List<ChestContents> contents;
	private float appearTime;
	
	private bool firstUpdate = true;
	
	/// <summary>
	/// Once set, Update stops spawning content for the rest of the dialog's life.
	/// </summary>
	private bool openHasStarted;
	
	private bool isVideo;
	private VideoAds.SourceTypes videoSource;
	
	public static ChestDialog Show(RewardTO reward)
	{
		var go = RootUI.AddDialogPrefab(ResourceLoader.Instance.Load(Config.Shared.uiConfig.chestDialog));
		var dialog = go.GetComponent<ChestDialog>();
		dialog.isVideo = false;
		dialog.Setup(reward);
		return dialog;
	}
	
	/// <summary>
	/// Video chests display the ad system's cached possible rewards, which skip the padding,
	/// deduplication and shuffle applied to ordinary chests.
	/// </summary>
	public static ChestDialog ShowVideoChest(VideoAds.SourceTypes source)
	{
		var go = RootUI.AddDialogPrefab(ResourceLoader.Instance.Load(Config.Shared.uiConfig.chestDialog));
		var dialog = go.GetComponent<ChestDialog>();
		dialog.isVideo = true;
		dialog.videoSource = source;
		dialog.Setup(Session.Instance.VideoAds.CachedPossibleRewards);
		return dialog;
	}
	
	private void Setup(RewardTO rewardTo)
	{
		// Repeat and close buttons stay hidden until ShowPostOpenButtons runs; in video mode the
		// close button is turned back on below.
		HidePostOpenButtons();

		reward = rewardTo;
		// In video mode the chest comes from the video config; otherwise it is looked up from the
		// reward's source id further down.
		var chest = isVideo ? Config.VideoConfig.chestId : null;
		possibleRewards = new List<BaseReward>();
		if (reward != null && reward.possibleRewards != null)
		{
			possibleRewards.AddRange(reward.possibleRewards);
		}

		if (!isVideo)
		{
			ProcessPossibleRewards();
		}
		
		Sound.PostEvent("chest_loop", gameObject);
		
		openButton.SetActiveIfExists(!isVideo);
		// The open button only forces the chest open; the Opened and OpenStarted events subscribed
		// below drive the rest of the flow.
		openButton.OnClick += button => chestItem.ForceOpen();
		videoButton.SetActiveIfExists(isVideo);
		videoButton.OnClick += button => ShowVideo();

		chestItem.Opened += OnOpened;
		chestItem.OpenStarted += OpenStarted;
		
		if (isVideo)
		{
			closeButton.SetActiveIfExists(true);
		}
		// With a null reward, the title and the chest item are left as they are in the prefab.
		if (reward != null)
		{
			if (chest == null)
			{
				// Shared config is checked first, then the baked config.
				chest = Config.Shared.GetClientChestById(reward.rewardTemplate.sourceId) ?? Config.SharedBaked.GetClientChestById(reward.rewardTemplate.sourceId);
			}
			if (chest != null)
			{
				title.text = Lang.Tran(chest.name);
			}
			else
			{
				title.text = Lang.Tran("chest-open-title", "Open your chest!");
			}
			chestItem.Setup(reward, chest);
		}
	}

	/// <summary>
	/// Hides the buttons so the dialog can't be closed during the ad. It calls OpenStarted right
	/// away so the floating contents clear while the ad plays.
	/// </summary>
	private void ShowVideo()
	{
		videoButton.SetActiveIfExists(false);
		closeButton.SetActiveIfExists(false);
		
		Session.Instance.VideoAds.PlayAd(videoSource, OnVideoResult);
		OpenStarted();
	}
	
	/// <summary>
	/// On success the granted reward is stored before ForceOpen, so the later Opened event shows
	/// it. A failed ad closes the dialog without opening.
	/// </summary>
	private void OnVideoResult(bool success, RewardTO rewardTO)
	{
		if (success)
		{
			reward = rewardTO;
			chestItem.ForceOpen();
		}
		else
		{
			Close();
		}
	}
	
	private void ProcessPossibleRewards()
	{
		// A pool with zero or one entry is padded so the display has variety.
		if (possibleRewards.Count <= 1)
		{
			// If the chest doesn't include enough rewards, supplement with generic materials.
			AddFakeRewards();
		}
		
		// remove all rewards that are duplicate currency
		var usedCurrencyRewards = new HashSet<ResourceType>();
		// Walking backward keeps the entry nearest the end for each type. For example, gold at
		// index 0 and index 2 keeps index 2 and drops index 0. Removals never shift indices that
		// have not been visited yet.
		for (int i = possibleRewards.Count - 1; i >= 0; i--)
		{
			var pr = possibleRewards[i];
			if (pr != null && pr is CurrencyReward && ((CurrencyReward)pr).resource != null)
			{
				if (usedCurrencyRewards.Contains(((CurrencyReward)pr).resource.type))
				{
					possibleRewards.Remove(pr);
					continue;
				}
				usedCurrencyRewards.Add(((CurrencyReward)pr).resource.type);
			}
		}
		
		// remove titan level rewards that are duplicates
		var usedTitanRewards = new HashSet<string>();
		for (int i = possibleRewards.Count - 1; i >= 0; i--)
		{
			var pr = possibleRewards[i];
			if (pr != null && pr is TitanLevelReward)
			{
				if (usedTitanRewards.Contains(((TitanLevelReward)pr).titan_id))
				{
					possibleRewards.Remove(pr);
					continue;
				}
				usedTitanRewards.Add(((TitanLevelReward)pr).titan_id);
			}
		}
		
		// remove material rewards that are duplicate elements
		var usedMaterials = new HashSet<TitanElementType>();
		for (int i = possibleRewards.Count - 1; i >= 0; i--)
		{
			var pr = possibleRewards[i];
			if (pr != null && pr is MaterialReward)
			{
				// Materials are deduplicated by element, so two different materials of the same
				// element count as duplicates.
				var mat = Config.Shared.GetEnhanceMaterialById(((MaterialReward)pr).material_id);
				if (usedMaterials.Contains(mat.materialElement))
				{
					possibleRewards.Remove(pr);
					continue;
				}
				usedMaterials.Add(mat.materialElement);
			}
		}

		// Shuffle: for i from the end down to 0, a randomly chosen element is removed and
		// reinserted at position i, which randomizes the order before display.
		for (int i = possibleRewards.Count - 1; i >= 0; i--)
		{
			int r = UnityEngine.Random.Range(0, possibleRewards.Count);
			var pr = possibleRewards[r];
			possibleRewards.Remove(pr);
			possibleRewards.Insert(i, pr);
		}
	}

	/// <summary>
	/// Adds one material reward for the first material listed under each element, plus one
	/// titan-level reward for each common titan without the "hidden" tag.
	/// </summary>
	private void AddFakeRewards()
	{
		// add in material rewards for each type of element
		var emats = new HashSet<TitanElementType>();
		foreach (var emat in Config.Shared.enhanceMaterials)
		{
			if (!emats.Contains(emat.materialElement))
			{
				var matReward = new MaterialReward(Config.GameHandle.Root);
				matReward.material_id = emat.id;
				emats.Add(emat.materialElement);
				possibleRewards.Add(matReward);
			}
		}

		// add common titan rewards
		foreach (var titan in Config.Shared.titans)
		{
			int foundIdx = Array.FindIndex(titan.tags, t => t == "hidden");
			if (titan.baseRarity.id == "common" && foundIdx == -1)
			{
				var titanReward = new TitanLevelReward(Config.GameHandle.Root);
				titanReward.titan_id = titan.id;
				possibleRewards.Add(titanReward);
			}
		}
	}
	
	protected override void Update()
	{
		base.Update();

		if (!openHasStarted)
		{
			if (firstUpdate)
			{
				firstUpdate = false;
				// Fast-forwards item i by i * appearRate seconds, so with 8 and 0.8 the ten items
				// start spread along the path as if spawning had been running all along.
				var numEnterAtFrameZero = animationTime / appearRate;
				for (int i = 0; i < numEnterAtFrameZero; i++)
				{
					var content = this.StartNewChestContent();
					if (content != null)
					{
						content.FastForward(i * appearRate);
					}
				}
			}
			else
			{
				// After the first frame, one item is spawned each time appearRate seconds build
				// up; resetting to 0 drops any overshoot.
				appearTime += Time.deltaTime;
				if (appearTime >= appearRate)
				{
					appearTime = 0;
					this.StartNewChestContent();
				}
			}
		}
	}

	/// <summary>
	/// Reuses the first available pooled item or creates one, then assigns the next reward. It may
	/// return an item that received no reward, and that item is not started on the path.
	/// </summary>
	private ChestContents StartNewChestContent()
	{
		ChestContents content = null;
		
		// find a new content item to display
		if (contents != null)
		{
			foreach (var cc in contents)
			{
				if (cc.IsAvailable())
				{
					content = cc;
					break;
				}
			}
		}
		if (content == null)
		{
			// make a new content item
			content = this.CreateNewChestContent();
		}
		if (content != null)
		{
			AddNextPossibleReward(content);
		}

		return content;
	}
	
	/// <summary>
	/// Returns null when the prefab is missing or lacks a ChestContents component; only successful
	/// items are added to the pool.
	/// </summary>
	private ChestContents CreateNewChestContent()
	{
		if (contents == null)
		{
			contents = new List<ChestContents>();
		}
		
		if (chestContentsPrefab != null)
		{
			var newContent = (GameObject) ResourceLoader.Instantiate(chestContentsPrefab);
			if (newContent != null)
			{
				// After reparenting under the dialog, scale is reset to one so the item doesn't
				// inherit a distorted scale.
				newContent.transform.parent = transform;
				newContent.transform.localScale = Vector3.one;

				if (contentPath != null && contentPath.Count > 0)
				{
					newContent.transform.position = contentPath[0].position;
				}
				
				var output = newContent.GetComponent<ChestContents>();
				if (output != null)
				{
					contents.Add(output);
					return output;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Called by the chest item's OpenStarted event or by ShowVideo; it stops the loop sound
	/// started in Setup and dismisses all floating items.
	/// </summary>
	private void OpenStarted()
	{
		openButton.SetActiveIfExists(false);
		Sound.PostStopEvent("chest_loop", gameObject);
		openHasStarted = true;
		
		if (contents != null)
		{
			foreach (var item in contents)
			{
				item.Disappear();
			}
		}
	}
	
	/// <summary>
	/// Tries rewards from the front of the queue. A reward that SetContent rejects is dropped from
	/// the pool for good; an accepted one moves to the back. Example: with [A, B, C], accepting A
	/// leaves [B, C, A]. With an empty pool the item is never started.
	/// </summary>
	private void AddNextPossibleReward(ChestContents content)
	{
		bool found = false;
		while (possibleRewards != null && possibleRewards.Count > 0 && !found)
		{
			bool succeeded = content.SetContent(possibleRewards[0], isVideo);
			var pr = possibleRewards[0];
			possibleRewards.Remove(pr); // pop it off

			if (succeeded)
			{
				possibleRewards.Add(pr); // push it back on the end of the list.
				found = true;
			}
		}

		if (found)
		{
			content.StartOnPath(contentPath, animationTime);
		}
	}
	
	private void OnOpened()
	{
		RewardDialog.Show(reward, new Vector3(0, 0, openVfxOffset));
		ShowPostOpenButtons();
	}

	private void HidePostOpenButtons()
	{
		GameObjectUtils.SetAllActive(false, repeatButton, closeButton, repeatButtonWithCost);
	}

	/// <summary>
	/// When both the close and repeat buttons exist, this looks up the chest by the reward's source
	/// id to offer "Open Another" for an owned copy or "Buy Another" otherwise. If no repeat option
	/// is set up, including when the close button is missing, the dialog closes itself.
	/// </summary>
	private void ShowPostOpenButtons()
	{
		bool setUpRepeat = false;
		if (chestItem != null)
		{
			chestItem.StopAllParticles(); // just in case the persistent particles haven't died yet.
		}
		
		openButton.SetActiveIfExists(false);
		if (closeButton != null)
		{
			closeButton.SetActiveIfExists(true);
			if (repeatButton != null)
			{
				// start by trying to find this chest and open another
			    
				bool attempted = false;
				// The feature flag selects live-config shop chests over shared-config ones; an
				// unresolved flag counts as false.
				if (ConfigUtils.Resolve(Config.Shared.feature.liveConfigChestsEnabled, false))
				{
					var chest = Config.LiveConfig.GetShopChestById(reward.rewardTemplate.sourceId);
					if (chest != null)
					{
						// we've found the item in the live config - open another
						var owned = Session.Instance.Profile.Inventory.FindOwnedChest(chest);
						if (owned != null)
						{
							SetupOpenAnother(owned);
							setUpRepeat = true;
						}
						else
						{
							setUpRepeat = SetUpBuyAnother(chest);
						}
						attempted = true;
					}
				}
				else 
				{
					ShopChestItem chest = Config.Shared.GetShopChestById(reward.rewardTemplate.sourceId);
					if (chest != null)
					{
						// we've found the item in the local config - open another
						var owned = Session.Instance.Profile.Inventory.FindOwnedChest(chest);
						if (owned != null)
						{
							SetupOpenAnother(owned);
							setUpRepeat = true;
						}
						else
						{
							setUpRepeat = SetUpBuyAnother(chest);
						}
						attempted = true;
					}
				}

				// Client-config chest fallback when no shop chest matched; the source shop chest
				// id narrows which live listing is offered for purchase.
				if (!attempted)
				{
					var clientChest = Config.Shared.GetClientChestById(reward.rewardTemplate.sourceId);
					if (clientChest != null)
					{
						// this is a chest from client config
						var owned = Session.Instance.Profile.Inventory.FindOwnedChest(clientChest);
						if (owned != null)
						{
							SetupOpenAnother(owned);
							setUpRepeat = true;
						}
						else
						{
							setUpRepeat = SetUpBuyAnother(clientChest, reward.rewardTemplate.sourceShopChestId_id);
						}
					}
				}
			}
		}

		if (!setUpRepeat)
		{
			this.Close();
		}
	}

	private void SetupOpenAnother(InventoryItemTO owned)
	{
		repeatButton.SetActiveIfExists(true);
		// ResetOnClick replaces any earlier handler, so repeated setup does not stack clicks.
		repeatButton.ResetOnClick(button => OpenAnother(owned));
		repeatButton.SetText(Lang.Tran("chest_open_another", "Open Another"));
	}
	
	/// <summary>
	/// Live config: picks the first listing with the same chestId, the same shop id when one is
	/// given, and enabled at the current server time. Otherwise it uses the first shared shop chest
	/// with that chestId. Returns false if nothing matches or the cost or repeat button is absent.
	/// </summary>
	private bool SetUpBuyAnother(ClientChestTemplate chest, string shopChestId)
	{
		if (repeatCost != null && repeatButton != null)
		{
			if (ConfigUtils.Resolve(Config.Shared.feature.liveConfigChestsEnabled, false))
			{
				var allChests = Config.LiveConfig.shopChests;
				var timestampSeconds = (ulong)ServerTime.Instance.GetCurrentTimeLong();
				var liveChest = Array.Find(allChests, item => {
					if (item.chestId != chest.id)
					{
						return false;
					}
					if (!string.IsNullOrEmpty(shopChestId) && shopChestId != item.id)
					{
						return false;
					}
					if (!ResourceDropEventUtils.IsLiveChestEnabled(item, timestampSeconds))
					{
						return false;
					}
					return true;
				});
				if (liveChest != null)
				{
					return SetUpBuyAnother(liveChest);
				}
			}
			else
			{
				foreach (var item in Config.Shared.shopChests)
				{
					if (item.chestId == chest.id)
					{
						return SetUpBuyAnother(item);	
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Shows the price and, on click, lets Requirements.Act check the cost. Only on success does it
	/// close and start the buy command. Always reports the repeat as set up.
	/// </summary>
	private bool SetUpBuyAnother(ShopChestItem chest)
	{
		GameObjectUtils.SetAllActive(true, repeatButtonWithCost);
		repeatCost.SetCost(chest.cost, false);
		repeatButtonWithCost.ResetOnClick(button =>
		                {
			                Requirements.Act(chest.cost, (RequirementActionResult result)=>
				                {
					                if (result.Success)
					                {
						                Close();
						                // since the buy is not exposed to the user we do not want to make it undo-able.
						                comms.BuyChestCommand.StartCoroutine(chest);	                
					                }
				                });
		                }
		);
		repeatButtonWithCost.SetText(Lang.Tran("chest_buy_another", "Buy Another"));
		return true;
	}
	
	private bool SetUpBuyAnother(ShopChestConfig chest)
	{
		GameObjectUtils.SetAllActive(true, repeatButtonWithCost);
		// Live listings get their price from ResourceDropEventUtils rather than a cost field.
		var resource = ResourceDropEventUtils.GetLiveChestCost(chest);
		repeatCost.SetCost(resource, false);
		repeatButtonWithCost.ResetOnClick(button =>
		                {
							Requirements.Act(resource, (RequirementActionResult result)=>
							{
								if (result.Success)
								{
									Close();
									// since the buy is not exposed to the user we do not want to make it undo-able.
									comms.BuyChestCommand.StartCoroutine(chest);
								}
							});
						}
		);
		repeatButtonWithCost.SetText(Lang.Tran("chest_buy_another", "Buy Another"));
		return true;
	}
	
	/// <summary>
	/// Closes first, then consumes the owned item's reward, which opens the next chest.
	/// </summary>
	private void OpenAnother(InventoryItemTO item)
	{
		Close();
		
		comms.ConsumeInventoryCommand.CreateAndExecute(Session.Instance.Profile, item.reward);
	}
	
	public override void Close()
	{
		base.Close();
		// Frees assets no longer referenced once the dialog is gone, such as loaded content
		// visuals.
		Resources.UnloadUnusedAssets();
	}

}
