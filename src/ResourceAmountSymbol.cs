/*
 * Shows one resource amount in the UI, through a comma-formatted label or per-unit counter
 * objects, plus an optional bar, icon sprite, full-storage visuals and tooltip. Set, SetCost and
 * the SetAmount overloads clamp the value to Cap and then either tween the DisplayedAmount
 * property with HOTween or assign it directly. That property's setter redraws the label, bar and
 * inline icon. With Auto set, AutoUpdateFromProfile subscribes to the profile's resource, cap and
 * contest events and pulls fresh values, and OnDestroy detaches them. Update runs each frame,
 * switching the full label between the amount and a translated full message and refreshing the
 * tooltip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using com.torvinex.wolf.config;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ResourceAmountSymbol : MonoBehaviour, Symbolic {
	/// <summary>
	/// Half of the full-label cycle: the amount shows for 3 seconds, then the full text for 3
	/// seconds, repeating every 6 seconds.
	/// </summary>
	const float fullToggleSecs = 3.0f;

	/// <summary>
	/// One object per unit of the amount. They are used only when the value fits within their
	/// count; larger values fall back to the label.
	/// </summary>
	public GameObject[] InternalCounters;
    public GameObject[] InternalBackgroundCounters;
	public UISprite InternalSprite;
	public UILabel InternalLabel;
	public UILabel InternalFullLabel;
	
	public GameObject VisibleWhenFull;
	public GameObject VisibleWhenNotFull;
	
	public bool DontShowFullWarning;
	
	public GameObject CounterSpendTarget;
	
	public ResourceType Type;
	public bool Auto;
	public bool DeactivateIfZero;
	public bool DeactivateIfCapZero;

    public UILabel CapLabel;
	
	public BoxCollider CapToggleCollider;
	
	/// <summary>
	/// The profile whose events are currently subscribed. It is replaced only through
	/// AutoUpdateFromProfile, so the old handlers are removed first.
	/// </summary>
	UserProfile autoUpdatingProfile;
	
	public bool ShowCapInValueLabel;
	
	public BarSymbol Bar;
	public InlineIconSymbol InlineIcon;
	
	Tweener tweener;
	
	[NonSerialized]
	public string AmountPostfix = string.Empty;
	
	public string InternalAmountPrefix = string.Empty;
	
	public TooltipAnchor TooltipAnchor;
	public bool TooltipCTAEnabled = false;
	public bool TooltipEnabled = true;
	
	/// <summary>
	/// The clamped target value. DisplayedAmount is what the label shows and can lag behind it
	/// while a tween runs.
	/// </summary>
	public int Amount { get; private set; }
	public int Cap { get; private set; }
	
	/// <summary>
	/// Seconds accumulated for the full-label toggle, kept within 0 to 6 by a modulo.
	/// </summary>
	float totalTime;
    private int displayedAmount = 0;
	
	/// <summary>
	/// Calls ForceSetType rather than SetType, so sprite, bar colour and tooltip are reapplied even
	/// when Type has not changed.
	/// </summary>
	public void OnSymbolUpdated()
	{
		if (Bar == null)
			Bar = GetComponent<BarSymbol>();
		
		if (InlineIcon == null)
			InlineIcon = GetComponent<InlineIconSymbol>();
		
		ForceSetType(Type);
	}
	
	void Awake()
	{
		if (Bar == null)
			Bar = GetComponent<BarSymbol>();
		
		if (InlineIcon == null)
			InlineIcon = GetComponent<InlineIconSymbol>();
	}

	void Start () {
		// Switches clamped labels to shrinking, so long comma-formatted numbers are scaled down to
		// fit rather than cut off.
		if ((InternalLabel != null) && (InternalLabel.overflowMethod == UILabel.Overflow.ClampContent))
			InternalLabel.overflowMethod = UILabel.Overflow.ShrinkContent;
		
		UpdateBar();
		
		ForceSetType(Type);

		// The press handler goes onto only one collider: the tooltip anchor when it has one,
		// otherwise CapToggleCollider.
		if (TooltipAnchor && TooltipAnchor.GetComponent<Collider>())
		{
			TooltipAnchor.gameObject.AddComponent<ButtonSymbolMessage>().OnPressAction = OnColliderPress;
		}
		else if(CapToggleCollider != null)
		{
			CapToggleCollider.gameObject.AddComponent<ButtonSymbolMessage>().OnPressAction = OnColliderPress;
		}

		if (!TooltipEnabled && TooltipAnchor)
			TooltipAnchor.gameObject.SetActive(false);
		
		if (TooltipAnchor)
			TooltipAnchor.CtaEnabled = TooltipCTAEnabled;
		
		// Subscribes here only if nothing attached a profile earlier and a session profile exists.
		if (Auto && (autoUpdatingProfile == null) && (Session.Instance.Profile != null))
			AutoUpdateFromProfile(Session.Instance.Profile);
	}
	
	public void Set(ResourceType type, int amount, bool animate = false)
	{
		SetType(type);
        // Stones with zero or a negative amount blank the label instead of showing 0. Amount and
        // the counters are left as they were on this path.
        if (Type == ResourceType.Stones && amount <= 0 && InternalLabel != null)
        {
            displayedAmount = 0;            
            InternalLabel.text = string.Empty;
        }
        else
        {
            SetAmount(amount, animate);
        }
	}
	
	public void SetCost(Resource resource, bool animated = false)
	{
		// A null resource keeps the current type and shows 0 without animation.
		if (resource != null)
		{
			SetType(resource.type);
			SetAmount(resource.amount, animated);
		}
		else
		{
			SetAmount(0, false);
		}
	}
	
	public void SetType(ResourceType type)
	{
		if (Type != type)
			ForceSetType(type);
	}
	
	void ForceSetType(ResourceType type)
	{
		Type = type;
		SetSprite(InternalSprite, type);
		UpdateBarColor();
		
		UpdateTooltip();
	}
	
	void UpdateTooltip()
	{
		if (TooltipAnchor)
		{
			// The key is built from the lowercased type name. For example, Gold gives
			// "resource-gold", which becomes "resource-gold-full" once the cap is reached.
			TooltipAnchor.TooltipKey = "resource-" + Type.ToString().ToLower();
			
			TooltipAnchor.CtaEnabled = DontShowFullWarning || !IsCapReached();
			
			if (IsCapReached())
				TooltipAnchor.TooltipKey += "-full";
		}
	}
	
	/// <summary>
	/// Cap is stored before SetAmount so the clamp uses it. For example, cap 100 with value 150
	/// gives Amount 100.
	/// </summary>
	public void SetAmount(int value, int cap, bool animated = false)
	{
		Cap = cap;
		SetAmount(value, animated);
        if (CapLabel != null)
        {
		    CapLabel.text = "/ " + StringUtils.AddCommasToNumber(Cap);
        }
	}

	void StopTween()
	{
		if (tweener != null)
		{
			tweener.Kill();
			tweener = null;
		}
	}
	
	public void SetAmount(int value, bool animated = false)
	{
        StopTween();
		// A Cap of zero or less means uncapped, and the value is kept as given.
		if (Cap > 0)
			Amount = Mathf.Min(value, Cap);
        else
		    Amount = value;

		if (animated)
		{
			// Kills every HOTween tween that targets this component, not only the tracked tweener.
			HOTween.Kill(this);
			
			TweenParms parms = new TweenParms();
			// The tween sets DisplayedAmount by name on each step, so its setter redraws the label
			// and bar as the number counts. Renaming that property breaks this.
			parms.NewProp("DisplayedAmount", Amount);
			parms.Ease(EaseType.EaseOutQuad);

			// BarColor reads clear when there is no bar widget, so the flash is skipped then.
			// Otherwise the bar turns white now and fades back to the type colour once the count
			// tween ends.
			if (BarColor != Color.clear)
			{
				BarColor = Color.white;
				parms.OnComplete(p_callbackData =>
				{
                    // Unity's null check, because the component may be destroyed before the count
                    // tween completes.
                    if (this)
                    {
    					parms = new TweenParms();
    					parms.NewProp("BarColor", GetColor(Type));
    					parms.Ease(EaseType.EaseOutQuad);
    				
    					tweener = HOTween.To(this, Config.UIConfig.resourceAnimation, parms);
                    }
				});
			}

			tweener = HOTween.To(this, Config.UIConfig.resourceAnimation, parms);

			if (InternalCounters != null)
			{
				for (int i = 0; i < InternalCounters.Length; ++i)
				{
					GameObject counter = InternalCounters[i];
					
					// Compares the value as passed, not the clamped Amount, against the counter
					// count.
					if (value <= InternalCounters.Length)
					{
						bool enable = i < value;
						if (enable)
						{
							// A counter that is hidden, or still being tweened, restarts from zero
							// scale and then fades and scales in.
							if (!counter.activeSelf || HOTween.IsTweening(counter))
							{
								counter.transform.localScale = Vector3.zero;
						        counter.SetActive(true);
						        TweenAlpha.Begin(counter, 0.1f, 1.0f);
						        TweenScale.Begin(counter, 0.25f, Vector3.one);
							}
						}
						else if (counter.activeSelf)
						{
							// Counters above the value grow to 3x, fade out, and optionally move
							// toward the spend target. They are deactivated when the scale tween
							// finishes.
							TweenScale counterScale = TweenScale.Begin(counter, 0.5f, new Vector3(3.0f, 3.0f, 1.0f));
					        TweenAlpha.Begin(counter, 0.5f, 0.0f);

							if (CounterSpendTarget != null)
								TweenPosition.Begin(counter, 0.5f, counter.transform.parent.worldToLocalMatrix.MultiplyPoint3x4(CounterSpendTarget.transform.position));

							counterScale.AddOnFinished(() =>
							{
								counter.SetActive(false);
							});
						}
					}
					else // too many counters to show; only show 1
						UpdateCounters(value);
				}
			}
		}
		else
		{
			// Without animation, the label and counters take the value as passed rather than the
			// clamped Amount.
			DisplayedAmount = value;
			UpdateCounters(value);
		}
		
		UpdateStorageVisuals();
	}
	
	void UpdateStorageVisuals()
	{
		// The full state is shown only for Auto symbols.
		bool isFull = IsCapReached() && Auto;

        ShowFull(isFull);
	}
	
	public void ShowFull(bool isFull)
	{
		// Returns before anything else, including the tooltip refresh in UpdateFullLabel.
		if (DontShowFullWarning)
			return;
		
		if (VisibleWhenFull)
		{
			VisibleWhenFull.SetActive(isFull);
			
			if (InternalFullLabel)
				InternalFullLabel.text = StringUtils.AddCommasToNumber(Amount) + AmountPostfix;
		}
		if (VisibleWhenNotFull)
			VisibleWhenNotFull.SetActive(!isFull);
		
		UpdateFullLabel();
	}
	
	void UpdateFullLabel()
	{
		if (VisibleWhenFull && VisibleWhenFull.activeSelf && InternalFullLabel && IsCapReached() && Auto)
		{
			// Example: after wrapping, totalTime 2.5 shows the amount and 4.0 shows the
			// "storage-full" translation.
			totalTime += Time.deltaTime;
			totalTime %= fullToggleSecs * 2.0f;
			
			if (totalTime < fullToggleSecs)
				InternalFullLabel.text = StringUtils.AddCommasToNumber(Amount);
			else
				InternalFullLabel.text = Lang.Tran("storage-full");

            if (CapLabel != null)
            {
                // Clears the cap label while full, so only the toggling label carries the number.
                CapLabel.text = string.Empty;
            }
		}
		
		// Runs every frame through Update, so the tooltip key and CTA follow the cap state even
		// without a call to SetAmount.
		UpdateTooltip();
	}

	void Update()
	{
		UpdateFullLabel();
	}

	bool IsCapReached()
	{
		// True only for a positive Cap with Amount at or above it. For example, Cap 500 with
		// Amount 500 gives true, and Cap 0 never does.
		return Cap > 0 && !(Amount < Cap);
	}

	/// <summary>
	/// Without animation, activates the first value counters and hides the rest.
	/// </summary>
	void UpdateCounters(int value)
	{
		if (InternalCounters != null)
        {
			bool useBackgroundCounters = true;
			
			// hack based on how we use stones
			if (value > InternalCounters.Length && InternalLabel != null)
			{
				// Example: with 5 counters and value 12, only counter 0 and background 0 stay
				// active, and the label carries the number.
				value = 1;
				useBackgroundCounters = false;
			}
			
			for (int i = 0; i < InternalCounters.Length; ++i)
			{
				GameObject counter = InternalCounters[i];
				
				// Stops HOTween tweens on the counter before its active state is set directly.
				HOTween.Kill(counter);
				counter.SetActive(i < value);

                if (InternalBackgroundCounters != null && i < InternalBackgroundCounters.Length)
                {
                    // Background counters normally all stay on, showing empty slots behind the
                    // inactive counters.
                    InternalBackgroundCounters[i].SetActive(useBackgroundCounters || i < value);
                }
			}
		}
	}
	
	/// <summary>
	/// Driven by name from the HOTween count tween, and reassigned by DisplayCapTask to force a
	/// redraw.
	/// </summary>
	public int DisplayedAmount
	{
		get
		{
			return displayedAmount;
		}
		set
		{
			displayedAmount = value;
			if (InternalLabel)
			{
				// The label is used when there are no counters or the value exceeds their count;
				// otherwise it is hidden and the counters show the value.
				if ((InternalCounters == null) || (InternalCounters.Length == 0) || (value > InternalCounters.Length))
				{
					string text = StringUtils.AddCommasToNumber(displayedAmount);
					if (ShowCapInValueLabel)
						text += " / " + StringUtils.AddCommasToNumber(Cap);

					InternalLabel.text = InternalAmountPrefix + text + AmountPostfix;
					InternalLabel.gameObject.SetActive(true);
				}
				else if (InternalCounters.Length > 0)
				{
					InternalLabel.gameObject.SetActive(false);
				}
			}
			
			if (InlineIcon)
				InlineIcon.Reposition();
			
			UpdateBar();
			
			// If both flags are set, the cap check runs last and decides. For example, value 0
			// with cap 100 leaves the object active.
			if (DeactivateIfZero)
				gameObject.SetActive(value > 0);
			if (DeactivateIfCapZero)
				gameObject.SetActive(Cap > 0);
		}
	}
	
	void UpdateBar()
	{
		if (Bar)
			Bar.SetValue(DisplayedAmount, Cap > 0 ? Cap : DisplayedAmount);
	}
	
	void UpdateBarColor()
	{
		BarColor = GetColor(Type);
	}
	
	/// <summary>
	/// Color.clear stands for no bar: the getter returns it when the widget is missing, and setting
	/// it hides the widget. HOTween tweens this property by name.
	/// </summary>
	public Color BarColor
	{
		get
		{
			return (Bar && Bar.InternalMainBar) ? Bar.InternalMainBar.color : Color.clear;
		}
		set
		{
			if (Bar != null)
			{
				UIWidget widget = Bar.InternalMainBar;
				if (widget != null)
				{
					widget.color = value;
					if (value == Color.clear)
						widget.gameObject.SetActive(false);
					else
						widget.gameObject.SetActive(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Detaches every handler from the previous profile before attaching to the new one. Passing
	/// null only detaches, which OnDestroy and SetCustomText rely on.
	/// </summary>
	public void AutoUpdateFromProfile(UserProfile profile)
	{
		if (autoUpdatingProfile != null)
		{
			autoUpdatingProfile.Resources.Changed -= AutoUpdateProfileOnResourceAmountChanged;

			if (autoUpdatingProfile.EntitiesOwner != null)
				autoUpdatingProfile.EntitiesOwner.GoldStorageCapChanged -= AutoUpdateProfileOnResourceCapChanged;
			
			// Removed unconditionally even though only Morale subscribes; removing an absent
			// handler from a C# event does nothing.
			autoUpdatingProfile.Contests.StageChanged -= HandleContestStageChanged;
		}
		
		autoUpdatingProfile = profile;
		
		if (autoUpdatingProfile != null)
		{
			autoUpdatingProfile.Resources.Changed += AutoUpdateProfileOnResourceAmountChanged;
			
			if (autoUpdatingProfile.EntitiesOwner != null)
				autoUpdatingProfile.EntitiesOwner.GoldStorageCapChanged += AutoUpdateProfileOnResourceCapChanged;
			
			if (Type == ResourceType.Morale)
			{
				autoUpdatingProfile.Contests.StageChanged += HandleContestStageChanged;
				// Morale refreshes at once by running the handler as if a War stage change had
				// fired.
				HandleContestStageChanged(ContestType.War);
			}
			else
			{
				UpdateForAutoProfile();
			}
		}
	}
	
	void HandleContestStageChanged (ContestType contestType)
	{
		// Unity's destroyed check, because events can still arrive for a destroyed component.
		if (this == null)
			return;
		
		if (Type == ResourceType.Morale && contestType == ContestType.War)
			UpdateForAutoProfile();
	}
	
	void AutoUpdateProfileOnResourceCapChanged()
	{
		if (autoUpdatingProfile != null)
		{
			int newCap = autoUpdatingProfile.Resources.GetCap(Type);
			// Acts only when the cap differs. It keeps Amount without animation, so a lower cap
			// clamps it.
			if (newCap != Cap)
				SetAmount(Amount, newCap, false);
		}
	}
	
	void AutoUpdateProfileOnResourceAmountChanged(ResourceType type, int total, int delta)
	{
		// Reacts only to changes of this symbol's type, and animates them.
		if (Type == type)
			UpdateForAutoProfile(true);
	}
	
	void UpdateForAutoProfile(bool animated = false)
	{
		if (this != null && (autoUpdatingProfile != null))
		{
			int amt;
			if (Type == ResourceType.Morale)
			{
				// Morale is shown only while a war stage is in progress; otherwise the object is
				// hidden and nothing else changes.
				var warStage = autoUpdatingProfile.Contests.GetWarStage(RelicUtils.GetContestTypeForUIMagic());
				if (warStage is WarStageInProgress)
				{
					gameObject.SetActive(true);
					amt = warStage.GetPlayerMorale(autoUpdatingProfile);
				}
				else
				{
					gameObject.SetActive(false);
					return;
				}
			}
			else
				amt = autoUpdatingProfile.Resources.Get(Type);

			bool enable = true;
			
			// For zero or less, a config rule for this type can hide the whole object when its
			// requirement fails. Types without a rule stay shown.
			if (amt <= 0)
			{
				ResBarVisibility vis = System.Array.Find<ResBarVisibility>(Config.Globals.resBarVisibility, delegate(ResBarVisibility r) {
	                return (r.type == Type);
	            });
				
				if (vis != null && vis.requirement != null && !Requirements.Eval(vis.requirement))
					enable = false;
			}
			
			if (enable)
			{
				gameObject.SetActive(true);
				
				// Cap is taken from the profile before SetAmount so the clamp uses the new cap.
				Cap = autoUpdatingProfile.Resources.GetCap(Type);
                if (CapLabel != null)
                {
				    CapLabel.text = "/ " + StringUtils.AddCommasToNumber(Cap);
                }
				SetAmount(amt, animated);
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
	}
	
	void OnColliderPress(bool pressed)
	{
		// A press shows the cap in the value label only when a cap exists and no separate CapLabel
		// shows it.
		if (pressed && Cap >0 && CapLabel == null)
		{
			// Stopping first restarts the 5-second window on repeated presses instead of running
			// overlapping coroutines.
			StopCoroutine("DisplayCapTask");
			StartCoroutine("DisplayCapTask");
		}
	}
	
	IEnumerator DisplayCapTask()
	{
		// Resetting totalTime also restarts the full-label toggle phase.
		totalTime = 0.0f;
		
		ShowCapInValueLabel = true;
		// Reassigns the same value only to rerun the setter, which redraws the label with or
		// without the cap.
		DisplayedAmount = displayedAmount;
		
		yield return new WaitForSeconds(5);
			
		ShowCapInValueLabel = false;
		DisplayedAmount = displayedAmount;
	}
	
	public void OnDestroy()
	{
		StopTween();
		
		if (InternalCounters != null)
		{
			for (int i = 0; i < InternalCounters.Length; ++i)
				HOTween.Kill(InternalCounters[i]);
		}
		
		// Detaches profile events so their handlers no longer run after destruction.
		AutoUpdateFromProfile(null);
	}
	
	
	//------------------------------------- STATIC CODE ---------------------------------------
	
	public static UnityAsset GetIconAsset(ResourceType type)
	{
		// Types not listed return null, which makes SetSprite disable the sprite.
		switch (type)
		{
		case ResourceType.Gold: return Config.UIConfig.goldIcon;
		case ResourceType.Platinum: return Config.UIConfig.platinumIcon;
		case ResourceType.Premium: return Config.UIConfig.premiumIcon;
		case ResourceType.Honour:	return Config.UIConfig.honorIcon;
		case ResourceType.ArenaSeasonPoints:
            // Uses the visible season's score icon first, then the configured arena icon, then the
            // guardian honour icon.
            var points = UserProfile.Current != null ? UserProfile.Current.GuardianMode.FindVisibleSeason() : null;
            if (points != null && points.GetScoreIcon() != null)
            {
                return points.GetScoreIcon();
            }
            else if (Config.UIConfig.arenaSeasonPointsIcon != null)
            {
                return Config.UIConfig.arenaSeasonPointsIcon;
            }
            else
            {
                return Config.UIConfig.honorGuardianIcon;
            }
		case ResourceType.Stones: return Config.UIConfig.stonesIcon;
		case ResourceType.Onyx: return Config.UIConfig.onyxIcon;
		case ResourceType.ContestPoints: return Config.UIConfig.contestPointsIcon;
		case ResourceType.Morale: return Config.UIConfig.moraleIcon;
		case ResourceType.EventResource1:
			{
				// Returns null when the drop event has no visual for this type.
				var resRes = ResourceDropEventUtils.GetResourceVisual(type);
				return resRes == null ? null : resRes.icon;
			}
		case ResourceType.Mithril:	return Config.UIConfig.mithrilIcon;
		}
		
		return null;
	}
	
	public static void SetSprite(UISprite sprite, ResourceType type)
	{
		if (sprite)
		{
			// Custom leaves the sprite untouched, so icons loaded by SetChest, SetCustomIcon or
			// SetGuardianMode remain.
			if (type != ResourceType.Custom)
			{
				UnityAsset asset = GetIconAsset(type);
				if (asset != null)
				{
					sprite.enabled = true;
					ResourceLoader.Instance.LoadInto(sprite, asset);
				}
				else
				{
					sprite.enabled = false;
				}
			}
		}
	}
	
	
	public static Color GetColor(ResourceType type)
	{
		// Only Gold has a bar colour. Every other type gets clear, which hides the bar's main
		// widget through BarColor.
		switch(type)
		{
		case ResourceType.Gold: return StringUtils.GetColorFromHexString(Config.UIConfig.goldBarColor);
		}
		
		return Color.clear;
	}
	
	//------------------------------------- OTHER STUFF ---------------------------------------
	
	public bool SetBoost()
	{
		// Returns true only when the boost icon was loaded into the sprite.
		if (InternalSprite)
		{
			if (Config.UIConfig.boostResourceIcon != null)
			{
				InternalSprite.enabled = true;			
				ResourceLoader.Instance.LoadInto(InternalSprite, Config.UIConfig.boostResourceIcon);
				return true;
			}
			else
			{
				InternalSprite.enabled = false;
			}
		}
		
		return false;
	}
	
	public void SetChest(ClientChestTemplate chest, bool tryUseShortName = false)
	{
		if (InternalSprite)
		{
			if ((chest != null) && (chest.icon != null))
			{
				InternalSprite.enabled = true;			
				ResourceLoader.Instance.LoadInto(InternalSprite, chest.icon);
			}
			else
			{
				InternalSprite.enabled = false;
			}
		}
		
		if (InternalLabel)
		{
			// Setting Custom without ForceSetType means a later SetType to a real type differs and
			// reapplies its sprite. displayedAmount is reset without running its setter.
			Type = ResourceType.Custom;
            displayedAmount = 0;	
			
			string text;
			
			if (chest != null)
			{
				if (chest.name != null)
				{
					// Uses the short name only when requested and a "-short" translation exists.
					if (tryUseShortName && Lang.HasTran(chest.name + "-short", false))
						text = Lang.Tran(chest.name + "-short");
					else
						text = Lang.Tran(chest.name);
				}
				else
				{
					text = string.Empty;
				}
			}
			else
			{
				text = Lang.Tran("chest-none", "No chest");
			}
	
			
			InternalLabel.text = text;
		}
	}
	
	public void SetGuardianMode(bool active)
	{
		// default to current honor icon
		SetType(ResourceType.Honour);
		
		// When active, Type becomes Custom so the honour sprite set just above is replaced and
		// later SetType calls reapply a real icon.
		if (active && InternalSprite)
		{
			Type = ResourceType.Custom;
			InternalSprite.enabled = true;
            if (Config.UIConfig.honorGuardianIcon != null)
            {
			    ResourceLoader.Instance.LoadInto(InternalSprite, Config.UIConfig.honorGuardianIcon);
            }
            else
            {
                InternalSprite.spriteName = "Icon_HonorPlus";
            }
		}
	}
	
	public void SetCustomIcon(UnityAsset iconAsset)
	{
		if (iconAsset != null)
		{
			if (InternalSprite)
			{
				InternalSprite.enabled = true;
				Type = ResourceType.Custom;

				ResourceLoader.Instance.LoadInto(InternalSprite, iconAsset);
			}
		}
		else
		{
			// A null icon falls back to type NA, which GetIconAsset does not map, so the sprite is
			// disabled unless Type was already NA.
			SetType(ResourceType.NA);
		}
	}
	
	public void SetCustomText(string text, ResourceType resType = ResourceType.Custom)
	{
		StopTween();
		
		// Turns off Auto and detaches the profile, so resource events cannot overwrite the custom
		// text.
		Auto = false;
		AutoUpdateFromProfile(null);
		
		if (InternalLabel)
		{
			// A non-Custom resType first applies that type's sprite; Type is then set to Custom so
			// the icon stays.
			if (resType != ResourceType.Custom)
				SetType(resType);
			
			Type = ResourceType.Custom;
            displayedAmount = 0;
			InternalLabel.text = text;
		}
	}
	
	public bool SetReward(BaseReward reward)
	{
		CurrencyReward cr = reward as CurrencyReward;
		ChestReward chr = reward as ChestReward;
		BattleBoosterReward bbr = reward as BattleBoosterReward;
		BuildingReward br = reward as BuildingReward;
		MaterialReward mr = reward as MaterialReward;
		TitanLevelReward tlr = reward as TitanLevelReward;
		StatueReward str = reward as StatueReward;
		EvolutionMaterialReward emr = reward as EvolutionMaterialReward;
		
		bool success = true;

		// Only the first matching reward kind is applied. An unknown reward returns false and
		// leaves the object untouched.
		if (cr != null)
		{
			SetCost(cr.resource);
		}
		else if (chr != null)
		{
			SetChest(chr.chestId);
		}
		else if (bbr != null)
		{
			SetCustomText(Lang.Tran(bbr.boost.name), ResourceType.Custom);
			SetCustomIcon(Config.Shared.uiConfig.boostResourceIcon);
		}
		else if (br != null)
		{
			SetCustomText(Lang.Tran(br.building.upgradePath.name), ResourceType.Custom);
			SetCustomIcon(Config.Shared.uiConfig.buildingResourceIcon);
		}
		else if (mr != null)
		{
			// Material rewards show their experience amount with the material's own image.
			SetAmount(mr.GetExperienceAmount());
			SetCustomIcon(mr.GetUiImage());
		}
		else if (tlr != null)
		{
			SetCustomText(Lang.Tran(tlr.titan.name), ResourceType.Custom);
			SetCustomIcon(Config.Shared.uiConfig.titanResourceIcon);
		}
		else if (str != null)
		{
			Statue statue = Config.Shared.GetStatueById(str.statue_id);
			// If the statue id is not found, nothing is set but success stays true and the object
			// is still activated.
			if (statue != null)
			{
				SetCustomText(Lang.Tran("statue-with-rarity", new Dictionary<string, string> {
					{ "rarity", Lang.Tran(PlayerStatues.GetStatueRarityKey(statue.level)) },
					{ "statue", Lang.Tran(statue.upgradePath.name)}}), ResourceType.Custom);
				SetCustomIcon(Config.Shared.uiConfig.statueIcon);
			}
		}
		else if (emr != null)
		{
			SetCustomText(Lang.Tran(emr.evolutionMaterial.name), ResourceType.Custom);
			SetCustomIcon(emr.evolutionMaterial.uiImage);
		}
		else
		{
			success = false;
		}
		
		if (success)
		{
			gameObject.SetActive(true);
			if (InlineIcon)
				InlineIcon.Reposition();
		}
		
		return success;
	}
	
	public void Hide()
	{
		// Hides only the label and sprite; Show turns both back on.
		GameObjectUtils.SetActiveIfExists(InternalLabel, false);
		GameObjectUtils.SetActiveIfExists(InternalSprite, false);
	}
	
	public void Show()
	{
		GameObjectUtils.SetActiveIfExists(InternalLabel, true);
		GameObjectUtils.SetActiveIfExists(InternalSprite, true);
	}
}
