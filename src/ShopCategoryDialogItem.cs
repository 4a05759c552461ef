/*
 * Fills one shop entry in a category list and wires its purchase click. Setup checks the config
 * item's fields in a fixed order: building, resource bundle, chest, in-app bundle, then timeline.
 * The first non-null field picks the visual setup helper, the HandlePurchase overload run on click
 * and the highlight key. SetupLiveChest is a separate entry path for live-config chests, and it
 * also drives a countdown through RefreshCountdown, which reads the stored liveChest and the
 * mShowingForPreview flag. Each HandlePurchase variant records an analytics view through
 * TrackEvent; the building variant does so only once a world view is active.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using com.torvinex.wolf.config;

public class ShopCategoryDialogItem : UnityEngine.MonoBehaviour
{
	// Use this for initialization
	void Awake ()
	{
		// Falls back to the first ActionHighlightUi among the children when the inspector field is
		// empty, so the setup methods can still set highlight keys.
		if (this.Highlight == null)
		{
			this.Highlight = GetComponentInChildren<ActionHighlightUi>();
		}
	}
	
	public void Setup(BaseDialog topDialog, com.torvinex.wolf.config.ShopCategoryItem item)
	{
		// Caches the background atlas only on the first Setup call, so every later Setup can
		// restore the atlas the item started with.
		if (this.originalBackgroundAtlas == null && this.background != null)
		{
			this.originalBackgroundAtlas = this.background.atlas;
		}
		// Preview mode belongs only to live chests set up through SetupLiveChest, so an ordinary
		// shop entry starts with it off.
		this.mShowingForPreview = false;
		// All visual setup and click wiring need Portrait; without it only the highlight key below
		// is set.
		if (this.Portrait != null)
		{
			// Hidden here; SetupBuilding is the only branch that turns the Rooster back on.
			this.Rooster.SetActiveIfExists(false);
			// Grayscale is cleared before the branch runs because SetAvailable only ever adds it,
			// so a reused item that was unavailable would otherwise stay gray.
			if( this.Portrait.ScalingSprite) 	{ UIUtils.CleanGrayscale(this.Portrait.ScalingSprite); }
			if (this.background)
			{
				UIUtils.CleanGrayscale(this.background);
				this.background.atlas = this.originalBackgroundAtlas;
			}
			// scaleToFit selects FitInside; otherwise the sprite keeps its aspect ratio.
			this.Portrait.SetScalingSpriteMode(item.scaleToFit ? UIScalingSprite.ScalingMode.FitInside : UIScalingSprite.ScalingMode.AspectRatio);
            // Only the first non-null kind is used, in this order; the click handler and the
            // highlight block repeat the same order so all three agree on the item's kind.
            if (item.building != null)
            {
                this.Portrait.SetTemplate(item.building);
                this.SetupBuilding(item);
            }
            else if (item.resourceBundle != null)
            {
                this.Portrait.SetTemplate(item.resourceBundle);
                this.SetupBundle(item.resourceBundle);
            }
            else if (item.chest != null)
            {
                // Chests use the ShopChestItem overload of SetupBundle, which sets the portrait
                // template itself.
                this.SetupBundle(item.chest);
            }
            else if (item.inAppPurchaseBundle != null)
            {
                this.SetupInAppPurchaseBundle(item.inAppPurchaseBundle);
            }
            else if (item.inAppPurchaseTimeline != null)
            {
                // Timeline items show the player's own timeline state, looked up by id in the
                // profile, rather than the config entry.
                UserTimeline tl = Session.Instance.Profile.Timelines.GetTimelineById(item.inAppPurchaseTimeline.id);
                this.SetupTimeline(tl);
            }
            else
            {
                Logger.ErrorCh("config", "Unknown shop item");
            }
            if (this.Portrait.Button != null)
            {
                // The handler captures item and topDialog and decides the purchase path again at
                // click time, in the same order as above.
                this.Portrait.Button.ResetOnClick(delegate (ButtonSymbol a) {
				    if (item.building != null)
				    {
					    HandlePurchase(topDialog, item.building);
				    } else if (item.resourceBundle != null) {
					    HandlePurchase(topDialog, item.resourceBundle);
				    } else if (item.chest != null) {
                        HandlePurchase(topDialog, item.chest);
				    } else if (item.inAppPurchaseBundle != null) {
				        // The bundle is read from Portrait at click time rather than taken from
				        // item.inAppPurchaseBundle.
				        HandlePurchase(topDialog, this.Portrait.InAppPurchaseBundle);
                    } else if (item.inAppPurchaseTimeline != null)
                    {
                        // The timeline is fetched again at click time so its current step status
                        // is used. Only an in-progress step with a bundle opens the fullscreen
                        // dialog; in any other state the click does nothing.
                        UserTimeline tl = Session.Instance.Profile.Timelines.GetTimelineById(item.inAppPurchaseTimeline.id);
                        if (tl != null && tl.StepStatus == com.torvinex.wolf.model.TimelineStatusTO.Status.InProgress && tl.Bundle != null)
                        { 
                            FullscreenBundleDialog.ShowInProgress(
                                    tl,
                                    tl.StepTemplate as InAppPurchaseTimelineStepBundle,
                                    tl.Template.id, "shop");
                        }
                    } else {
                        Logger.ErrorCh("config", "Unknown shop item");
                    }
				});
			}
		}
		
		// Highlight keys follow the same kind order. A timeline uses its bundle id when it has a
		// bundle and its template id otherwise, and a timeline missing from the profile sets no
		// key.
		if (this.Highlight != null)
		{
			if (item.building != null) {
				this.Highlight.SetHighlightKey(item.building.id);
			} else if (item.resourceBundle != null) {
				this.Highlight.SetHighlightKey(item.resourceBundle.id);
            } else if (item.chest != null) {
				this.Highlight.SetHighlightKey(item.chest.id);
            } else if (item.inAppPurchaseBundle != null) {
				this.Highlight.SetHighlightKey(item.inAppPurchaseBundle_id);
            } else if (item.inAppPurchaseTimeline != null) {
                UserTimeline tl = Session.Instance.Profile.Timelines.GetTimelineById(item.inAppPurchaseTimeline.id);
                if (tl != null)
                {
                    if (tl.Bundle != null)
                    {
                        this.Highlight.SetHighlightKey(tl.Bundle.id);
                    }
                    else
                    {
                        this.Highlight.SetHighlightKey(tl.Template.id);
                    }
                }
            } else {
                Logger.ErrorCh("config", "Unknown shop item highlight");
            }
		}
	}
	
	/// <summary>
	/// Evaluates the building's requirements against the profile, then uses that single result for
	/// the gray tint, the label text and the Rooster formula.
	/// </summary>
	private void SetupBuilding(com.torvinex.wolf.config.ShopCategoryItem item)
	{
		this.Rooster.SetActiveIfExists(true);
		UserProfile prof = Session.Instance.Profile;
		RequirementContext ctx = new RequirementContext(prof,item.building);
		Requirements.EvalResult result = Requirements.EvalBuilding(ctx);

		this.mShowingForPreview = false;

		// With SkipReqs set, the real result is replaced by Requirements.Eval(null, null), and the
		// label and Rooster use that replacement.
		if (DeviceSettings.SkipReqs)
		{
			result = Requirements.Eval(null, null);
		}

        // The entry counts as available when all requirements pass or when only cost-related ones
        // fail.
        this.SetAvailable(result.Passed || result.IsCostRelatedRequirementOnly());
		
		LabelSymbol label = this.Portrait.GetComponent<LabelSymbol>();
		if (label)
		{
			if (!result.Passed)
			{
				// A failing requirement's short message takes the place of the built count.
				label.SetText3(result.Predicate.GetShortMessage(result.Context));
			}
			else
			{
				// Buildings are counted across the whole upgrade path, and the cap is read per
				// castle level. For example, 2 built with a cap of 3 gives the fallback text "2/3
				// currently built".
				int buildingCount = TileWorldUtils.CountBuildingsByUpgradePath(prof.World, item.building.upgradePath.id);
				int maxBuildingCount = item.building.upgradePath.maximumPerCastleLevel.ElementAtClamped(prof.CastleLevel);
				label.SetText3(Lang.Tran("num-of-max-built",
												new Dictionary<string,string>() { { "NumBuilt", buildingCount.ToString() }, { "MaxBuildable", maxBuildingCount.ToString() } },
												"[NumBuilt]/[MaxBuildable] currently built"));
			}
		}
		
		// A BuildingImgHeight of 0 or less leaves the sprite height as the template set it.
		if (this.Portrait.ScalingSprite && this.BuildingImgHeight > 0)
		{
			this.Portrait.ScalingSprite.height = this.BuildingImgHeight;
		}
		
		if (this.Rooster != null)
		{
            // The formula closes over result, so it reports the evaluation made during this setup,
            // not a fresh one: 0 for premium-cost buildings, 1 when available, and 0 otherwise.
            this.Rooster.SetRoosterFormula(delegate() {
                if (item.building.cost.type == ResourceType.Premium) {
                    return 0;
                }
                if (result.Passed || result.IsCostRelatedRequirementOnly()) {
                    return 1;
                }
                return 0;
            });
		}
	}
	
	/// <summary>
	/// Chest from the last SetupLiveChest call; RefreshCountdown reads its start and end times.
	/// </summary>
	com.torvinex.wolf.liveconfig.ShopChestConfig liveChest;
    /// <summary>
    /// True only for a live chest shown for preview; it makes RefreshCountdown keep counting
    /// outside the sale window instead of disabling the button.
    /// </summary>
    bool mShowingForPreview;
	/// <summary>
	/// Sets the item up for a live-config chest: an empty label, a chest click handler and
	/// highlight, a Rooster shown only for chests on sale, and a countdown for non-permanent chests
	/// when time-limited bundles are enabled.
	/// </summary>
	public void SetupLiveChest(BaseDialog topDialog, com.torvinex.wolf.liveconfig.ShopChestConfig chest, bool showForPreview)
	{
        mShowingForPreview = showForPreview;
		this.Portrait.SetTemplate(chest);

		LabelSymbol label = this.Portrait.GetComponent<LabelSymbol>();
		if (label)
		{
			label.SetText3("");
		}

		if (this.Portrait.Button != null)
		{
            this.Portrait.Button.ResetOnClick(delegate (ButtonSymbol a) {
				ShopCategoryDialogItem.HandlePurchase(topDialog, chest);
			});
		}

		if (this.Highlight != null)
		{
			this.Highlight.SetHighlightKey(chest.id);
		}

		if (this.Rooster != null)
		{
            // Rooster visibility follows chest.sale, and its cap is zeroed before the refresh.
            this.Rooster.gameObject.SetActive(chest.sale);
			this.Rooster.CapValue = 0;
			this.Rooster.Refresh();
		}

        if (this.countdownContainer != null) {
            if (TimeLimitedBundleButton.TimeLimitedBundlesEnabled) {
                // Unsubscribing first keeps repeated setups from stacking RefreshCountdown on
                // OnFinished; removing a handler that isn't subscribed has no effect.
                countdownClock.OnFinished -= RefreshCountdown;
                if (!chest.permanent) {
                    liveChest = chest;
                    countdownContainer.SetActive(true);
                    countdownClock.OnFinished += RefreshCountdown;
                    // Runs once now to set the clock, then again each time the clock finishes,
                    // until it unsubscribes itself.
                    RefreshCountdown();
                } else {
                    countdownContainer.SetActive(false);
                    // Permanent chests re-enable the button, since RefreshCountdown may have
                    // disabled it during an earlier setup of this reused item.
                    Portrait.Button.Enable();
                }
            } else {
                countdownContainer.SetActive(false);
            }
        }

        GameObjectUtils.SetActiveIfExists( this.Rooster, chest.sale );
	}

    /// <summary>
    /// Chooses the clock's target by comparing server time with the chest's window, where startTime
    /// is inclusive and endTime exclusive. Inside the window it counts down to the end.
    /// </summary>
    private void RefreshCountdown() {
        ulong now = (ulong)ServerTime.Instance.GetCurrentTimeLong();
        if (now >= liveChest.startTime && now < liveChest.endTime) {
            countdownClock.SetFormatTran("available-for");
            // When SetTargetTime returns true, listening stops and the button is disabled.
            if (countdownClock.SetTargetTime(DateUtils.UnixTimeStampToDateTime((long)liveChest.endTime))) {
                countdownClock.OnFinished -= RefreshCountdown;
                Portrait.Button.Disable();
            }
        } else if (mShowingForPreview) {
            // In preview, a chest that hasn't started counts down to its start; when the clock
            // finishes, this method runs again. For example, with start 100, end 200 and now 50,
            // the clock shows "available-in" until 100, then "available-for" until 200.
            if (now < liveChest.startTime) {
                countdownClock.SetFormatTran("available-in");
                countdownClock.SetTargetTime(DateUtils.UnixTimeStampToDateTime((long)liveChest.startTime));
            } else {
                // In preview past endTime, listening stops but the clock still targets endTime.
                countdownClock.OnFinished -= RefreshCountdown;
                countdownClock.SetFormatTran("available-for");
                countdownClock.SetTargetTime(DateUtils.UnixTimeStampToDateTime((long)liveChest.endTime));
            }
        } else {
            // Outside the window and not in preview, listening stops and the button is disabled.
            countdownClock.OnFinished -= RefreshCountdown;
            Portrait.Button.Disable();
        }
    }
	
	/// <summary>
	/// Clears the label first so a reused item drops its old text, and amounts of 0 or less leave
	/// it empty. The award symbol is updated for any non-zero amount, negative ones included.
	/// </summary>
	private void SetupBundle(com.torvinex.wolf.config.ResourceBundle resourceBundle)
	{
		this.mShowingForPreview = false;
		LabelSymbol label = this.Portrait.GetComponent<LabelSymbol>();
		if (label)
		{
			label.SetText3(string.Empty);
			if (resourceBundle.absoluteAmount > 0)
			{
				label.SetText3(WolfLang.String(resourceBundle.type, resourceBundle.absoluteAmount));
			}
		}
		
		if (this.FirstResourceAward && resourceBundle.absoluteAmount != 0)
		{			
			this.FirstResourceAward.SetType(resourceBundle.type);
			this.FirstResourceAward.SetAmount(resourceBundle.absoluteAmount, false);
		}
	}

	/// <summary>
	/// Chest items show only their template, with the label cleared.
	/// </summary>
	private void SetupBundle(com.torvinex.wolf.config.ShopChestItem item)
	{
		this.mShowingForPreview = false;
		this.Portrait.SetTemplate(item);
		
		LabelSymbol label = this.Portrait.GetComponent<LabelSymbol>();
		if (label)
		{
			label.SetText3(string.Empty);
		}
	}

    private void SetupTimeline(UserTimeline timeline)
    {
		this.mShowingForPreview = false;
		// A timeline without a bundle passes null, which deactivates this whole item in
		// SetupInAppPurchaseBundle.
		SetupInAppPurchaseBundle(timeline.Bundle);
        DateTime? nextEvent = timeline.NextEvent;
        if (this.countdownContainer)
        {
            // The countdown shows only for Countdown or InProgress steps that have a next event.
            bool showCountdown = nextEvent.HasValue && (
                timeline.StepStatus == com.torvinex.wolf.model.TimelineStatusTO.Status.Countdown ||
                timeline.StepStatus == com.torvinex.wolf.model.TimelineStatusTO.Status.InProgress);
           
            this.countdownContainer.SetActive(showCountdown);

            if (this.countdownClock && showCountdown) {
                // showCountdown already required HasValue, so this is the real next-event time.
                this.countdownClock.SetTargetTime(nextEvent.GetValueOrDefault());
            }
        }
        if (this.CooldownOverlay)
        {
            // Overlays mark Cooldown and Countdown steps respectively and are hidden for other
            // statuses.
            this.CooldownOverlay.SetActiveIfExists(timeline.StepStatus == com.torvinex.wolf.model.TimelineStatusTO.Status.Cooldown);
        }
        if (this.CountdownOverlay)
        {
            this.CountdownOverlay.SetActiveIfExists(timeline.StepStatus == com.torvinex.wolf.model.TimelineStatusTO.Status.Countdown);
        }
    }

    private void SetupInAppPurchaseBundle(InAppPurchaseBundle bundle)
	{
		this.mShowingForPreview = false;
		// A null bundle deactivates the whole item game object and skips every other step here.
		bool active = bundle != null;

		this.gameObject.SetActive(active);

		if (active)
		{
			this.Portrait.SetTemplate(bundle);
			string calloutText = Lang.Tran(bundle.calloutText, null);
			if (CalloutContainer)
			{
				// The callout container shows only when the translated callout text is non-empty.
				CalloutContainer.SetActive(!string.IsNullOrEmpty(calloutText));
			}
			if (CalloutLabel)
			{
				PopulateUtil.Populate(CalloutLabel, calloutText);
			}
		}

		if (this.FirstResourceAward && active)
		{
			// The first CurrencyReward among the bundle items sets the award display; a bundle
			// without one leaves the display unchanged.
			foreach (InAppPurchaseBundleItem item in bundle.items)
			{
				CurrencyReward curReward = item.reward as CurrencyReward;
				if (curReward != null)
				{
					this.FirstResourceAward.SetCost(curReward.resource, false);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Grays the sprite and background only when the entry is unavailable and a scaling sprite
	/// exists, and never removes grayscale; Setup does that beforehand. The bottom bar colour is
	/// set in both cases.
	/// </summary>
	private void SetAvailable(bool available)
	{
		if (this.Portrait.ScalingSprite && !available)
		{
			UIUtils.Grayscale(this.Portrait.ScalingSprite);	
			
			if (this.background)
			{
				UIUtils.Grayscale(this.background);
			}
		}	
		
		if (this.BottomBar)
		{
			this.BottomBar.color = available ? this.BottomBarAvailable : this.BottomBarUnavailable;
		}
	}
	
	private static void HandlePurchase(BaseDialog topDialog, com.torvinex.wolf.config.BuildingTemplate building)
	{		
        // Buying a building needs an active tile world view; without one the method logs and
        // returns before tracking.
        if (!WorldView.Current ||  !WorldView.Current.gameObject.activeInHierarchy) {
            Logger.Error("Trying to buy a building " + building.id + " while we are not in tile world.");
            return;
        }
		TileWorld world = WorldView.Current.World;
		ShopCategoryDialogItem.TrackEvent(building.id);
		
		// On success, placement starts at a free spot found from the ground point under the screen
		// centre.
		Requirements.Act(building,delegate (RequirementActionResult result) {
			

			if (result.Success)
			{
				Vector3 point = WorldView.Current.GetGroundPointFromScreenCenter();

				TilePosition pos = TileWorldUtils.FindFreeSpaceToFit(world, point, building, null);

                // A negative coordinate in the returned position means no space was found;
                // placement doesn't start and the dialog stays open.
                if (!(pos.x >= 0 && pos.y >= 0))
                {
                    Logger.ErrorCh("tileworld", "Unable to find space for " + building.id + " " + building.width + "x" + building.height);
                    return;
                }

				WorldEditor editor = world.Editor;
				editor.StartPlacement(building, pos);
				
				// The camera pans to the entity being placed before the shop closes.
				if (WorldView.Current &&  editor.PlacingEntity != null)
				{
					Vector3 newObjPoint = editor.PlacingEntity.CenterPosition;
					WorldView.Current.Camera.SoftPanToPosition(newObjPoint.x, newObjPoint.y);
				}

				if (topDialog != null)
				{
					topDialog.Close();
				}
			}
		}, 1);
	}
	
	private static void HandlePurchase(BaseDialog topDialog, com.torvinex.wolf.config.ResourceBundle bundle)
	{
		// Runs Requirements.Act on the spend cost; on success it asks for confirmation showing
		// amount, resource name and diamond cost.
		com.torvinex.wolf.config.Resource cost = bundle.GetSpendResource();
        ShopCategoryDialogItem.TrackEvent(bundle.id);
        Requirements.Act(cost, delegate(RequirementActionResult result) {
			if (result.Success)
			{
				com.torvinex.wolf.config.Resource res = bundle.GetPurchaseResource();
				string question = Lang.Tran("buy-resource-for", new Dictionary<string,string>() { { "Amount", StringUtils.AddCommasToNumber(res.amount) }, { "ResourceName", WolfLang.GetName(res.type) }, { "DiamondCost", StringUtils.AddCommasToNumber(cost.amount) } } );
					
				Dictionary<string,Action> options = new Dictionary<string,Action>();
                // Only "yes" enqueues the BuyResourceCommand and closes the shop; "no" does
                // nothing.
                options.Add(Lang.Tran("yes"), () => {
                    comms.BuyResourceCommand.CreateAndEnqueue(res,cost);
					if (topDialog != null)
					{
						topDialog.Close();
					}
				});	
                options.Add(Lang.Tran("no"), () => {
				});
				
				BasicDialog.Show(question,options);
			}
		});
	}

	public static void HandlePurchase(BaseDialog topDialog, com.torvinex.wolf.config.ShopChestItem chest)
	{
		ShopCategoryDialogItem.TrackEvent(chest.id);
		Requirements.Act(chest.cost,delegate (RequirementActionResult result) {
			if (result.Success)
			{					
				// The shop closes before the chest purchase coroutine starts.
				if (topDialog != null)
				{
					topDialog.Close();
				}
				comms.BuyChestCommand.StartCoroutine(chest);
            
			}
		});
	}

	public static void HandlePurchase(BaseDialog topDialog, com.torvinex.wolf.liveconfig.ShopChestConfig chest)
	{
		ShopCategoryDialogItem.TrackEvent(chest.id);
        // Live chests get their cost from ResourceDropEventUtils rather than from a cost field.
        com.torvinex.wolf.config.Resource cost = ResourceDropEventUtils.GetLiveChestCost(chest);
        Requirements.Act(cost,delegate (RequirementActionResult result) {
			if (result.Success)
			{					
				if (topDialog != null)
				{
					topDialog.Close();
				}
				comms.BuyChestCommand.StartCoroutine(chest);
			}
		});
	}
	
	/// <summary>
	/// In-app bundles skip Requirements.Act and start the store purchase on the session, tagged
	/// with the "shop" source; the shop dialog stays open.
	/// </summary>
	private static void HandlePurchase(BaseDialog topDialog, com.torvinex.wolf.config.InAppPurchaseBundle bundle)
	{		
		ShopCategoryDialogItem.TrackEvent(bundle.id);
		
		Session.Instance.StartCoroutine( WolfIAP.StartPurchaseTask(bundle,null,"shop") );
	}

	/// <summary>
	/// Each tracked shop click is sent as an app.view event whose funnel page is "shop_button_"
	/// plus the item id, e.g. "shop_button_farm" for id "farm".
	/// </summary>
	private static void TrackEvent(string id)
	{
		string evtName = "app.view";
		Dictionary<string, string> propDict = new Dictionary<string, string>();
		propDict.Add("app_funnel_page", "shop_button_"+id);
		Analytics.TrackEvent(evtName, propDict);
	}

	public PortraitPanelSymbol Portrait;
	public UIWidget BottomBar;
	/// <summary>
	/// Bottom bar tints chosen by SetAvailable.
	/// </summary>
	public UnityEngine.Color BottomBarAvailable;
	public UnityEngine.Color BottomBarUnavailable;
	public ResourceAmountSymbol FirstResourceAward;
	
	public ActionHighlightUi Highlight;

	[SerializeField]
	private int BuildingImgHeight;
    /// <summary>
    /// Background atlas as first seen by Setup, restored on each later Setup.
    /// </summary>
    private UIAtlas originalBackgroundAtlas;

	[SerializeField]
	private GameObject countdownContainer;
	[SerializeField]
	private UISprite background;
	[SerializeField]
	private Countdown countdownClock;
    public GameObject CooldownOverlay;
    public GameObject CountdownOverlay;
	public GameObject CalloutContainer;
	public UILabel CalloutLabel;
    public RoosterSymbol Rooster;
}
