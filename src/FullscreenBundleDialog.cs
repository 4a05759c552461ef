/*
 * Shows a full-screen purchase offer for one in-app bundle reached through a timeline step.
 * ShowInProgress loads the step's prefab, sets the tracking fields and calls Setup. Setup merges
 * adjacent repeated items, fills the fixed slots first and spawns prefab copies for the rest in a
 * centred row. It also wires the countdown and buy button. The dialog closes when the countdown
 * finishes or when this bundle's SKU is consumed. Tracking is manual: Setup sends the view event
 * and Close sends the close event.
 */
using UnityEngine;
using com.torvinex.wolf.config;
using System;
using System.Collections.Generic;
using com.torvinex.wolf.model;
using com.torvinex;
using System.Linq;

public class FullscreenBundleDialog : BaseDialog {
	private InAppPurchaseBundle bundle;
	[SerializeField]
	private float ItemSpacing = 16.0f;

	[SerializeField]
	private PortraitPanelSymbol portrait;

	[SerializeField]
	private BundleItem[] staticItems;

	[SerializeField]
	private BundleItem itemPrefab;

	[SerializeField]
	private GameObject countdownContainer;

	[SerializeField]
	private Countdown countdown;

	[SerializeField]
	private UILabel skuName;

	[SerializeField]
	private UILabel bundleName;

	[SerializeField]
	private UILabel tipText;

	[SerializeField]
	private UILabel dividerText;

	[SerializeField]
	private ButtonSymbol BuyButton;

	[SerializeField]
	private UILabel calloutText;

	[SerializeField]
	private UIWidget BGFillTintWidget;

	[SerializeField]
	private UIWidget BGShineTintWidget;

	[SerializeField]
	private UIWidget BGGradientTintWidget;

	[SerializeField]
	private UIWidget ItemWidget;

	[SerializeField]
	private GameObject OverlayRoot;

	private string trafficSource;
	private string timelineId;

	public static void ShowInProgress(UserTimeline timeline, InAppPurchaseTimelineStepBundle step, string timelineId, string trafficSource)
	{
		var dialogObj = ResourceLoader.Instance.Load(step.inProgressDialog) as GameObject;
		var dialog = RootUI.AddDialogPrefab<FullscreenBundleDialog>(dialogObj);
		// Both fields are set before Setup because Setup ends by tracking the view and wires the
		// buy handler that reads trafficSource.
		dialog.trafficSource = trafficSource;
		dialog.timelineId = timelineId;
		dialog.Setup(timeline, step.bundle);
	}

	protected override bool TrackEventsAutomatically
	{
		get
		{
			// Automatic tracking is off because Setup and Close send their events themselves.
			return false;
		}
	}

	private void SetupTintsForBundle(InAppPurchaseBundle bundle)
	{
		if (this.BGFillTintWidget != null)
		{
			this.BGFillTintWidget.color = bundle.bgFillTintColour.GetColorFromHexString();
		}
		if (this.BGShineTintWidget != null)
		{
			this.BGShineTintWidget.color = bundle.bgShineTintColour.GetColorFromHexString();
		}
		if (this.BGGradientTintWidget != null)
		{
			this.BGGradientTintWidget.color = bundle.bgGradientTintColour.GetColorFromHexString();
		}
	}

	protected override string GetTrackingAppFunnelPage()
	{
		return "bundle_fullscreen";
	}

	void Awake()
	{
		// Subscribes for the object's whole life and unsubscribes in OnDestroy, so the static
		// event keeps no reference to a destroyed dialog.
		WolfIAP.PurchaseConsumed += HandlePurchaseConsumed;
	}

	void OnDestroy()
	{
		WolfIAP.PurchaseConsumed -= HandlePurchaseConsumed;
	}

	private void HandlePurchaseConsumed(string skuId)
	{
		// The bundle field is set only near the end of Setup, so consume events before then are
		// ignored.
		if(bundle != null && bundle.sku != null && bundle.sku_id == skuId)
		{
			Close ();
		}
	}

	/// <summary>
	/// Lays children left to right, centred on ItemWidget's origin. For example, with widths 100
	/// and 60 and a spacing of 16, the total is 176 and the cursor starts at -88. The first centre
	/// is then -38, the cursor moves to 28, and the second centre is 58.
	/// </summary>
	private void UpdateBundleItemPositions()
	{
		if (this.ItemWidget != null)
		{
			var totalWidth = 0.0f;
			var childCount = this.ItemWidget.transform.childCount;

			foreach (Transform child in this.ItemWidget.transform)
			{
				totalWidth += NGUIMath.CalculateRelativeWidgetBounds(child).size.x;
			}
			totalWidth += ((childCount-1) * ItemSpacing);

			var halfWidth = -totalWidth*0.5f;

			foreach (Transform child in this.ItemWidget.transform)
			{
				var childBounds = NGUIMath.CalculateRelativeWidgetBounds(child);
				child.localPosition = new Vector3(halfWidth + (childBounds.size.x * 0.5f), 0, 0);
				halfWidth += childBounds.size.x + ItemSpacing; 
			}
		}
	}

	private void Setup(UserTimeline timeline, InAppPurchaseBundle bundle)
	{
		SetupTintsForBundle(bundle);
		var items = MakeDistinctItems(bundle);

		// i is declared outside the loop so the spawning loop below continues from the first item
		// with no fixed slot.
		var i= 0;
		for(i = 0; i < staticItems.Length && i < items.Count; i++)
		{
			var overlayActive = true;
			// Only slot 0 can turn the overlay off, when its reward is premium currency. Each pass
			// writes OverlayRoot, so the last filled slot's value remains.
			if(i == 0)
			{
				if(items[i].item != null && items[i].item.reward != null)
				{
					CurrencyReward cr;
					if((items[i].item.reward as CurrencyReward) != null && (cr = (items[i].item.reward as CurrencyReward)).resource.type == ResourceType.Premium)
					{
						overlayActive = false;
					}
				}
			}
			GameObjectUtils.SetActiveIfExists(OverlayRoot,overlayActive);
			staticItems[i].SetupLarge(items[i].item,items[i].quantity);
		}

		// Items beyond the fixed slots become prefab children, but only when ItemWidget is
		// assigned; the row is then re-centred.
		if(this.ItemWidget != null && i < items.Count)
		{
			for(;i < items.Count; i++)
			{
				var itemObj = NGUITools.AddChild(this.ItemWidget.gameObject, this.itemPrefab.gameObject);
				var item = itemObj.GetComponent<BundleItem>();
				if(item != null)
				{
					item.Setup(items[i].item,items[i].quantity);
				}
			}

			UpdateBundleItemPositions ();
		}
		
		this.portrait.SetTemplate (bundle);


		if (this.countdownContainer && timeline != null)
		{
			this.countdownContainer.SetActive (timeline.NextEvent.HasValue);
		}

		if (this.countdown)
		{
			if (timeline != null)
			{
				if (timeline.NextEvent.HasValue)
				{
					this.countdown.SetTargetTime (timeline.NextEvent.Value);
					// Finishing the countdown closes the dialog through the same Close used
					// elsewhere, so the close event is tracked.
					this.countdown.OnFinished += this.Close;
				}
			}
		}

		// Storing the bundle enables SKU matching in HandlePurchaseConsumed and the iap_bundle
		// tracking parameter.
		this.bundle = bundle;

		if(bundle != null)
		{
			this.Dialog.Title = bundle.description.Tran().ToUpper();
			PopulateUtil.Activate(this.bundleName, bundle.bundleName.Tran());
			PopulateUtil.Activate(this.tipText, bundle.tipText.Tran());
			PopulateUtil.Activate(dividerText, bundle.dividerText.Tran());

			PopulateUtil.Activate(this.calloutText, bundle.calloutText.Tran());
			if (bundle.sku != null)
			{
				PopulateUtil.Activate (this.skuName, bundle.sku.name.Tran ());
				if (this.BuyButton != null)
				{
					// The purchase runs on the Session's coroutine runner, so it is not tied to
					// this dialog's lifetime; trafficSource is read when the button is clicked.
					this.BuyButton.ResetOnClick (sym => {Session.Instance.StartCoroutine(WolfIAP.StartPurchaseTask(bundle, timeline, trafficSource));
					});

					this.BuyButton.SetText (WolfIAP.GetPriceStr (bundle.sku));

				}
			}
		}

		this.TrackEvent("app.view");
	}

	protected override void AddTrackingParameters (Dictionary<string, string> parameters)
	{
		base.AddTrackingParameters (parameters);
		if (this.bundle != null)
		{
			parameters["iap_bundle"] = bundle.id;
		}
		// Null or empty traffic source and timeline id are left out of the parameters.
		if ((this.trafficSource != null) && (this.trafficSource.Length > 0))
		{
			parameters["ig_traffic_source"] = trafficSource;
		}
		if ((this.timelineId != null) && (this.timelineId.Length > 0))
		{
			parameters["iap_timeline"] = timelineId;
		}
	}

	public override void Close()
	{
		base.Close ();
		// The close event is sent after base.Close has run.
		this.TrackCloseEvent();
	}

	public class ItemCounts
	{
		internal InAppPurchaseBundleItem item;
		/// <summary>
		/// The first occurrence counts as 1; each adjacent repeat adds one.
		/// </summary>
		internal int quantity = 1;
	}

	/// <summary>
	/// Merges only adjacent equal items, comparing their JSON serializations, so A, A, B, A gives
	/// A×2, B×1, A×1. Null entries are skipped without resetting the comparison, so A, null, A
	/// gives A×2.
	/// </summary>
	public static List<ItemCounts> MakeDistinctItems(InAppPurchaseBundle bundle)
	{
		var result = new List<ItemCounts>();
		string last = null;
		foreach (var item in bundle.items)
		{
			if (item == null) continue;
			var next = raksha.RakshaJson.Serialize(item);
			if (next == last)
			{
				result.Last().quantity++;
			}
			else
			{
				result.Add(new ItemCounts() { item = item });
			}
			last = next;
		}
		return result;
	}
}
