/*
 * Shows one shop category in a pooled table. Setup stores the category and parent dialog,
 * subscribes to profile timeline updates and calls Refresh. Refresh tracks a view, sets the title
 * and fills the grid from live chest config or from the category's own items. It then pushes an
 * in-shop context that is removed when the dialog closes. Refreshes also come from NeedRefresh,
 * which defers one to the next transition in, from TogglePreview, and from the live-config watcher
 * started on the chest path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using UnityEngine;
using com.torvinex.support;
using com.torvinex.flight;
using com.torvinex.wolf;
using com.torvinex.wolf.config;
using com.torvinex.wolf.liveconfig;
using com.torvinex.wolf.model;

public class ShopCategoryDialog : BaseDialog
{
	public ShopCategoryDialogItem ItemPrefab;
	public SAPooledUITable Grid;

	public ButtonSymbol debugButton;
	
	private ShopCategory category;
	private BaseDialog topDialog;
	private UserTimelines timelines;
	private bool showPreview = false;
	private Coroutine liveUpdateCoroutine = null;
	private bool needsRefresh;

	/// <summary>
	/// Lets one grid hold either a plain category item or a time-limited bundle; OverrideType tells
	/// which property is filled.
	/// </summary>
	private class OverridableShopCategoryItem
	{
		public enum eOverrideType
		{
			None,
			TimeLimitedBundle
		}

		ShopCategoryItem shopCategoryItem;
		public ShopCategoryItem ShopCategoryItem { get { return shopCategoryItem; } }

		eOverrideType overrideType;
		public eOverrideType OverrideType { get { return overrideType; } }
		 
		TimeLimitedBundle timeLimitedBundle;
		public TimeLimitedBundle TimeLimitedBundle { get { return timeLimitedBundle; } }

		public static OverridableShopCategoryItem CreateForNonOverridenItem(ShopCategoryItem _shopCategoryItem)
		{
			OverridableShopCategoryItem newItem = new OverridableShopCategoryItem();
			newItem.shopCategoryItem = _shopCategoryItem;
			newItem.overrideType = eOverrideType.None;
			return newItem;
		}
		
		public static OverridableShopCategoryItem CreateForTimeLimitedBundleItem(TimeLimitedBundle bundle)
		{
			return new OverridableShopCategoryItem { timeLimitedBundle = bundle, overrideType = eOverrideType.TimeLimitedBundle };
		}
	}

	public void Setup(BaseDialog topDialog, ShopCategory category)
	{
		this.topDialog = topDialog;
		this.category = category;

		this.timelines = Session.Instance.Profile.Timelines;
		// Timeline changes refresh the grid; the handler is removed in OnDestroy.
		this.timelines.Updated += Refresh;
		needsRefresh = false;
		Refresh();
	}

	void OnDestroy()
	{
		if (this.timelines != null)
		{
			this.timelines.Updated -= Refresh;
		}
	}

	public void NeedRefresh()
	{
		needsRefresh = true;
	}

	protected override void TransitionDialogIn()
	{
		if(needsRefresh)
		{
			Refresh();
			needsRefresh = false;
		}
		base.TransitionDialogIn ();
	}

	void Refresh()
	{
		// Unity's destroyed-object check stops a late callback from touching a destroyed dialog.
		if(!this)
		{
			return;
		}
		Analytics.TrackEvent("app.view", new Dictionary<string, string>() {
			{"app_funnel_page", "shop_category_" + category.id}
		});
		if(Dialog)
		{
			// Falls back to the raw category id when the category has no name.
			Dialog.Title = category.name != null ? category.name.Tran() : category.id;
		}

		// PopulateOverride returns true only when it filled the grid itself.
		if (!this.PopulateOverride())
		{
			PopulateDefault ();
		}

		ApplyContext(category);
	}

	bool PopulateOverride()
	{
		bool liveConfigChestsEnabled = Config.Shared.feature.liveConfigChestsEnabled.Resolve( false );
		
		// Needs both the shared feature flag, which defaults to false, and the category's
		// liveChestOverride.
		if (liveConfigChestsEnabled && category.liveChestOverride)
		{
			ShopChestConfig[] chests = Config.LiveConfig.shopChests;
			
			ulong timeStamp = (ulong) ServerTime.Instance.GetCurrentTimeLong();
			
			// take a few out based on the time
			var items = System.Array.FindAll(chests, (ShopChestConfig item) => 
			{
				// Non-permanent chests are kept only when startTime ≤ now ≤ endTime, inclusive.
				// Every kept chest must also have a Live status.
				if (!item.permanent)
				{
					if ( timeStamp < item.startTime || timeStamp > item.endTime )
					{
						return false;
					}
				}
				if ( item.liveStatus == LiveStatus.Live )
					return true;
				
				return false;
			});

			
			Grid.Populate(new SATablePopulateCellHandle<com.torvinex.wolf.liveconfig.ShopChestConfig>((table, item, cellIndex) =>
			{
				var prefab = ItemPrefab;
				var instance = table.GetPooledInstance<ShopCategoryDialogItem>(prefab);
				instance.SetupLiveChest(topDialog, item, showPreview);
				return instance.gameObject;
			}), items);
			
			// Stops the previous watcher so that repeated refreshes leave only one running.
			if(this.liveUpdateCoroutine != null)
			{
				StopCoroutine(this.liveUpdateCoroutine);
			}
			this.liveUpdateCoroutine = StartCoroutine(ProcessLiveUpdate());

			return true;

		}
		return false;
	}

	public static bool DebugShop()
	{
		return false;
	}

	public static bool DebugTimeLimitedBundles()
	{
		return false;
	}

	private void PopulateDefault()
	{
			// An item with a failing requirement is dropped. Otherwise the first non-empty id
			// decides: the building must exist and not be tagged hidden, the bundle must have a
			// SKU with a Google Play id, or the timeline must have a bundle with an in-progress
			// step. Items with none of these ids are kept.
			var items = new List<ShopCategoryItem>(System.Array.FindAll(category.items, (ShopCategoryItem item) => {
			bool valid = true;
			if (item.requirement != null && !Requirements.Eval(item.requirement))
			{
				valid = false;
			}
			else if (!string.IsNullOrEmpty(item.building_id))
			{
				valid = item.building != null && !item.building.tags.Contains("hidden");
			}
			else if (!string.IsNullOrEmpty(item.inAppPurchaseBundle_id))
			{
				valid = item.inAppPurchaseBundle != null && item.inAppPurchaseBundle.sku != null && !string.IsNullOrEmpty(item.inAppPurchaseBundle.sku.googlePlaySku.Resolve());
			}
            else if (!string.IsNullOrEmpty(item.inAppPurchaseTimeline_id))
            {
                var timeline = Session.Instance.Profile.Timelines.GetTimelineById(item.inAppPurchaseTimeline_id);
                valid = timeline != null && timeline.Bundle != null && timeline.StepStatus == TimelineStatusTO.Status.InProgress;
            }

			return valid;
		}));

			// for debug
			if (DebugShop() && showPreview)
		{
			if (items.Any(item => item.inAppPurchaseBundle != null))
			{
				items.AddRange(Config.Shared.inAppPurchaseBundles.Select(b => new ShopCategoryItem(Config.GameHandle.Root) { inAppPurchaseBundle_id = b.id, debug = true }));
			}
		}

		var profile = Session.Instance.Profile;
		var ctx = new RequirementContext(profile);
		int shiftedToLast = 0;
		// Walks backwards and moves buildings that fail for reasons other than cost to the end,
		// keeping their order. For example, with B and D failing, [A,B,C,D] becomes [A,C,B,D]: D
		// is reinserted at the end, then B is inserted at index 3−1=2.
		for (int i = items.Count-1; i >= 0; i--)
		{
			var item = items[i];
			if (item.building != null)
			{
				ctx.Target = item.building; // to check for cost related requirement
				var res = Requirements.EvalBuilding(ctx);
				if (!res.Passed && !res.IsCostRelatedRequirementOnly())
				{
					items.RemoveAt(i);
					items.Insert(items.Count - shiftedToLast, item);
					shiftedToLast++;
				}
			}
		}

		List<OverridableShopCategoryItem> shopItems = new List<OverridableShopCategoryItem>();
		// Time-limited bundles are added first, so they appear before the category's own items.
		if (this.category.appendTimeLimitedBundles && TimeLimitedBundleButton.TimeLimitedBundlesEnabled)
		{
			var bundles = Config.LiveHandle.GetBundlesToShow(Config.Shared, DebugTimeLimitedBundles());

			// Bundles are skipped when no shop item prefab is configured, since the cell factory
			// could not build them.
			if (bundles != null && Config.Shared.uiConfig.timeLimitedBundleShopItem != null)
			{
				bundles.ForEach(bundle => shopItems.Add(OverridableShopCategoryItem.CreateForTimeLimitedBundleItem(bundle)));
			}
		}
		items.ForEach(item => shopItems.Add(OverridableShopCategoryItem.CreateForNonOverridenItem(item)));

		Grid.Populate(	new SATablePopulateCellHandle<OverridableShopCategoryItem>((table, overridenItem, cellIndex) =>
		{
			switch (overridenItem.OverrideType)
			{
				case OverridableShopCategoryItem.eOverrideType.None:

					var item = overridenItem.ShopCategoryItem;

					var prefab = ItemPrefab;
					var timeline = Session.Instance.Profile.Timelines.GetTimelineById(item.inAppPurchaseTimeline_id);
					// A timeline with its own shop prefab replaces the default cell prefab.
					if (timeline != null && timeline.Bundle != null && timeline.Bundle.shopPrefab != null)
					{
						var prefabObj = (GameObject)ResourceLoader.Instance.Load(timeline.Bundle.shopPrefab);
						prefab = prefabObj.GetComponent<ShopCategoryDialogItem>();
					}
					// Debug items use their bundle's prefab only when no timeline matched.
					if (timeline == null && item.debug && item.inAppPurchaseBundle != null && item.inAppPurchaseBundle.shopPrefab != null)
					{
						var prefabObj = (GameObject)ResourceLoader.Instance.Load(item.inAppPurchaseBundle.shopPrefab);
						prefab = prefabObj.GetComponent<ShopCategoryDialogItem>();
					}
					var instance = table.GetPooledInstance<ShopCategoryDialogItem>(prefab);
					instance.Setup(topDialog, item);
					return instance.gameObject;


				case OverridableShopCategoryItem.eOverrideType.TimeLimitedBundle:

					var prefabConfig = Config.Shared.uiConfig.timeLimitedBundleShopItem;
					if (prefabConfig != null)
					{
						var go = (GameObject)ResourceLoader.Instance.Load(prefabConfig);
						var prefabComponent = go.GetComponent<TimeLimitedBundlePanel>();

						var instance2 = table.GetPooledInstance<TimeLimitedBundlePanel>(prefabComponent);
						instance2.Setup(topDialog, overridenItem.TimeLimitedBundle);
						return instance2.gameObject;
					}
					// Yields no cell when the time-limited bundle prefab config is missing.
					return null;

				default:

					return null;
			}
		}),
			shopItems);
		
	}
	
	protected override bool TrackEventsAutomatically
	{
		get
		{
			return false;
		}
	}

	protected override string GetTrackingAppFunnelPage()
	{
		// Covers tracking requested before Setup has stored a category.
		return "shop_category_" + (this.category != null ? category.id : "UNDETERMINED");
	}

	void ApplyContext(ShopCategory category)
	{
		// Each call pushes its own context and registers its own removal for when the dialog
		// closes.
		var c = new InShopContext(Config.GameHandle.Root) { inShopCategory_id = category.id } ;
		Session.Instance.Context.PushContext(c);
		this.Closed += (obj) => Session.Instance.Context.RemoveContext(c);
	}

	/// <summary>
	/// Polls once per frame against the revision seen at start. A jump of two or more revisions
	/// refreshes at once. A jump of exactly one waits until server time passes one second before
	/// publishTimestamp plus maxSecondsToApplyConfig×1000 ms. For example, publishing at 1,000,000
	/// with 30 s refreshes once the time exceeds 1,029,000.
	/// </summary>
	System.Collections.IEnumerator ProcessLiveUpdate()
	{
		ulong liveRevision = Config.LiveConfig.revision;
		while (true)
		{
			if (Config.LiveConfig.revision > liveRevision)
			{
				if (Config.LiveConfig.revision > liveRevision + 1)
				{
					Refresh();
				}
				else
				{
					ulong refreshTime = Config.LiveConfig.publishTimestamp + Config.LiveConfig.maxSecondsToApplyConfig * 1000;
					ulong currentTime = (ulong)ServerTime.Instance.GetCurrentTimeLong();

					if (currentTime > refreshTime - 1000)
					{
						Refresh();
					}
				}
			}
			yield return null;
		}
	}

	public void TogglePreview()
	{
		if (!Session.Instance.Profile.IsDebug)
			AlertToast.AddToRootUI("Player Non-Debug. Purchasing may fail",10.0f);
		this.showPreview = !this.showPreview;
		Refresh();
	}

	public ShopCategory GetCategory()
	{
		return this.category;
	}

	public override bool IsBlocking
	{
		get
		{
			return false;
		}
	}
}
