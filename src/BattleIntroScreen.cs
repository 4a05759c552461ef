/*
 * Shows the versus screen before a battle: attacker on the left, defender on the right, plus
 * perks, the reward panel for the battle type, what the defender loses, and an optional video-ad
 * offer. Show loads the prefab and calls Set, which stores battleSetup. Start then calls
 * RefreshVideo, and WatchVideo reads the same field, so Set must run before either. Update sets
 * Finished once the intro animation stops or has been sped up by Skip. FadeOut fades the panel and
 * destroys the object. Callers read Finished, Skipped, WasVideoWatched and IsConfirmingVideo to
 * decide when to move on.
 */
using JsonFx.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;
using com.torvinex.wolf.commands;
using System.Linq;
public class BattleIntroScreen : BaseDialog
{
	const string PREFAB_RESOURCE = "UI/BattleIntro";

    public UILabel LeftName;
    public UILabel LeftAlliance;
    public UILabel RightName;
    public UILabel RightAlliance;
    public UILabel StreakLabel;
    public UILabel NextChestStreakLabel;
    public EmblemSymbol leftEmblem;
    public EmblemSymbol rightEmblem;
    public AutoFlagColour leftFlagColour;
    public AutoFlagColour rightFlagColour;

	public float MinimumDisplayTime = 5.0f;
	public float VideoResultDisplayTime = 1.5f;

	public override bool PlaySounds
	{
		get { return false; }
	}

	[SerializeField]
	private GameObject pvpPanel;
	[SerializeField]
	private GameObject warPanel;
	[SerializeField]
	private GameObject dailyCampaignPanel;
    [SerializeField]
    private GameObject stealPanel;
	[SerializeField]
	private GameObject resultsPanel;

    // Perks
    [SerializeField]
    private UILabel leftPerk;
    [SerializeField]
    private UILabel rightPerk;
	[SerializeField]
	private List<ResourceAmountSymbol> pvpRewards;
	[SerializeField]
	private List<ResourceAmountSymbol> warRewards;
	[SerializeField]
	private List<ResourceAmountSymbol> dailyCampaignRewards;
    [SerializeField]
    private ResourceAmountSymbol stealRes;
    [SerializeField]
    private ResourceAmountSymbol stealHonour;

    [SerializeField]
    private GameObject VideoButtonRoot;

    [SerializeField]
    private GameObject VideoResultRoot;

	[SerializeField]
	private UIGrid ResultsGrid;

	/// <summary>
	/// Becomes true as soon as the player confirms the ad, before OnVideoResult reports success.
	/// RefreshVideo resets it to false.
	/// </summary>
	public bool WasVideoWatched { get; private set; }

	public bool Skipped = false;
	public bool Finished = false;

	public bool IsConfirmingVideo { get; private set; } // true when watch video confirmation modal open

	BattleWorldSetup battleSetup;

	protected override void Start()
	{
		base.Start();

		// Track app.view event
		Analytics.TrackEvent("app.view", "app_funnel_page", "battleIntro");

		RefreshVideo();
	}

	/// <summary>
	/// The button appears only for PvP battles that the ad system allows for the pre-battle source.
	/// If battleSetup is null, the button stays hidden. The result root is always hidden here and
	/// is shown only by OnVideoResult.
	/// </summary>
	void RefreshVideo()
	{
        WasVideoWatched = false;

        var canWatch = false;

        // If the current battle type is a PvP, and we are alowed to watch a video to reveal battle outcome
        if (battleSetup != null && battleSetup.GetBattleType() == BattleType.BTPvP)
        {
            canWatch = Session.Instance.VideoAds.CanWatchAd(VideoAds.SourceTypes.PreBattle);
        }
        
        GameObjectUtils.SetActiveIfExists(VideoButtonRoot, canWatch);
        GameObjectUtils.SetActiveIfExists(VideoResultRoot, false);

        // If we are allowed to watch the video, push the video button forward since depth might not have been calculated properly
        if (canWatch && VideoButtonRoot != null)
        {
            NGUITools.BringForward(VideoButtonRoot);
        }
	}

	public void Skip()
	{
		Skipped = true;
	}

	protected override void Update()
	{
		base.Update();

		var anim = animation;
		if(anim)
		{
			// A stopped animation means the intro is over. If the player skipped, the clip is sped
			// up to min(5, 0.2 / deltaTime). At 60 fps, 0.2 / 0.0167 is about 12, so the speed is
			// capped at 5. At 20 fps it is 0.2 / 0.05 = 4. Finished is then set without waiting
			// for the clip to end.
			if(!anim.isPlaying)
				Finished = true;
			else if(Skipped)
			{
				// Ka-Pow!
				base.animation[animation.clip.name].normalizedSpeed = Mathf.Min(5f, 0.2f / Time.deltaTime);
				Finished = true;
			}
		}
	}

	/// <summary>
	/// Unity's overloaded bool is false once the object is destroyed, so a late call does nothing.
	/// Without a UIPanel only the sound plays, and the object is never destroyed here.
	/// </summary>
	public void FadeOut()
	{
		if(!this)
			return;

		Sound.PostEvent("vs_whoosh_out");

		var panel = GetComponent<UIPanel>();
		if(panel)
		{
			var tweenParms = new Holoville.HOTween.TweenParms();
			tweenParms.Prop("alpha", 0f);

			// Destroy when done
			tweenParms.OnComplete(delegate()
			{
				if(this)
					Destroy(gameObject);
			});

			Holoville.HOTween.HOTween.To(panel, 1.0f, tweenParms);
		}
	}

	/// <summary>
	/// Fills every widget from the setup, using the attacker for the left side and the defender for
	/// the right. Each UI reference is checked before use, so prefabs can leave widgets out.
	/// </summary>
	void Set(BattleWorldSetup setup)
	{
		battleSetup = setup;

		WorldPlayerInfo attacker = setup.Attacker;
		WorldPlayerInfo defender = setup.Defender;

        if (LeftName)
        {
            LeftName.text = attacker.Name;
        }
        if (RightName)
        {
            RightName.text = defender.Name;
        }

        if (LeftAlliance)
        {
            LeftAlliance.text = attacker.Alliance != null ? attacker.Alliance.Name : string.Empty;
        }
        if (RightAlliance)
        {
            RightAlliance.text = defender.Alliance != null ? defender.Alliance.Name : string.Empty;
        }

        // Get gold bonus aka taxation
        var goldBonus = setup.GetOffenceBonusResourceMultiplier(ResourceType.Gold);

        // Perks description
        if (leftPerk)
        {
            leftPerk.text = string.Empty;

            // The perk line stays empty unless the attacker's gold multiplier bonus is nonzero.
            if (goldBonus != 0f)
            {
                leftPerk.text = Lang.Tran("offence-gold-bonus", "bonusPercent", StringUtils.Percent(goldBonus, "###"), "Gold Bonus +[bonusPercent]%");
            }
        }
        if (rightPerk)
        {
            rightPerk.text = string.Empty;

            if (defender.Perks != null)
            {
                var defHpBonus = defender.Perks.GetModifierValue(
                    PerkModifierType.DefensiveHpMultiplier, 0);

                if (defHpBonus != 0f)
                {
                    rightPerk.text = Lang.Tran("defender-bonus-amount", "bonusPercent", StringUtils.Percent(defHpBonus, "###"), "Defender +[bonusPercent]% HP");
                }
            }
        }

        if (leftEmblem && attacker.Profile != null)
        {
            leftEmblem.Setup(attacker.Profile);
        }

        if (leftFlagColour && attacker.Profile != null)
        {
            leftFlagColour.Setup(attacker.Profile);
        }

        if (rightEmblem && defender.Profile != null)
        {
            // Daily-campaign battles show the campaign's emblem for that day index instead of the
            // defender's profile. This branch still requires defender.Profile to be non-null.
            if (setup.GetBattleType() == BattleType.BTDailyCampaign && setup is PVPWorldSetup)
            {
				var config = DailyCampaignUtils.GetDailyCampaignForDayIndex(((PVPWorldSetup)setup).DailyCampaignDayIndex);
				rightEmblem.SetupDailyCampaign(config);
            }
            else
            {
                rightEmblem.Setup(defender.Profile);
            }
        }

        if (rightFlagColour && defender.Profile != null)
        {
            rightFlagColour.Setup(defender.Profile);
        }

		// Rewards start empty, so a null attacker reward leaves every amount at zero.
		var rewards = new StoredResources();
		var attackerRewards = setup.GetAttackerRewardResourcesForDisplay();
		if (attackerRewards != null)
			rewards.Add(attackerRewards);

		var user = Session.Instance.Profile;

		// All three panels are hidden first, and at most one of them is shown again below.
		GameObjectUtils.SetActiveIfExists(pvpPanel, false);
		GameObjectUtils.SetActiveIfExists(warPanel, false);
		GameObjectUtils.SetActiveIfExists(dailyCampaignPanel, false);

		var isChest = false;

		if(setup is PVPWorldSetup)
		{
			var pvpSetup = (PVPWorldSetup)setup;

			GameObject panel = null;
			List<ResourceAmountSymbol> bars = null;

			// Advancing a PvP stage takes priority over a daily-campaign index. An index of 0 or
			// less means no campaign. The war panel is used only when neither applies and
			// ContestNodeId is set.
			if(pvpSetup.AdvancePvpBattleStage)
			{
				panel = pvpPanel;
				bars = pvpRewards;
			}
			else if(pvpSetup.DailyCampaignDayIndex > 0)
			{
				panel = dailyCampaignPanel;
				bars = dailyCampaignRewards;
			}

			if(panel != null)
			{
				// PVP + Campaign
				GameObjectUtils.SetActiveIfExists(panel, true);

				PopulateUtil.Populate(StreakLabel, Lang.Tran("battle-streak", "streak", StringUtils.AddCommasToNumber(pvpSetup.BattleStreak), "Streak: [streak]"));
				// For the chest bar, the winning chest is shown if there is one. Otherwise the bar
				// is hidden and a label names the next chest and the streak that earns it.
				foreach(var bar in bars)
				{
					if(bar.Type == ResourceType.Chest)
					{
						if(setup.Rewards.WinningChest != null)
						{
							GameObjectUtils.SetActiveIfExists(bar, true);
							GameObjectUtils.SetActiveIfExists(NextChestStreakLabel, false);
							bar.SetChest(setup.Rewards.WinningChest);
							isChest = true;
						}
						else
						{
							// Grab the next streak battle stage config
							GameObjectUtils.SetActiveIfExists(NextChestStreakLabel, true);
							GameObjectUtils.SetActiveIfExists(bar, false);

							// The lookup uses the session profile's castle level and streak, not
							// the setup's attacker info.
							var nextPVPConfigWithChest = ConfigUtils.FindNextPvpBattleConfigWithChest(user.CastleLevel, user.Records.BattleStreak);

                            // The streak shown is one more than the larger of the current streak
                            // and the config's stage. With streak 3 and stage 5 it shows 6. With
                            // streak 7 and stage 5 it shows 8.
                            if (nextPVPConfigWithChest != null && nextPVPConfigWithChest.chest != null)
                            {
                                // This has to be the attacker, since they win "our" chests
                                PopulateUtil.Populate(NextChestStreakLabel, 
									Lang.Tran("chest-at-streak", new Dictionary<string, string>() 
									{ 
										{ "chest", Lang.Tran(nextPVPConfigWithChest.chest.name) },
										{ "streak", StringUtils.AddCommasToNumber(Math.Max(user.Records.BattleStreak, (int)nextPVPConfigWithChest.battleStage) + 1) }
									}, "[chest] at streak [streak]"));
                            }
						}
					}
					else
					{
						// Bars with a zero amount are deactivated, but SetAmount is still called
						// on them.
						var amount = rewards.Get(bar.Type);

						GameObjectUtils.SetActiveIfExists(bar, amount != 0);
						bar.SetAmount(amount, true);
					}
				}
			}
			else if(!string.IsNullOrEmpty(pvpSetup.ContestNodeId))
			{
				// war
				GameObjectUtils.SetActiveIfExists(warPanel, true);
				// War bars are filled in order, and any bars left over are hidden.
				var barsEnum = FillBars(warRewards, rewards);
				HideBars(barsEnum);
			}
		}

		// Only go down steal panel if we got wogged
		var stealGold = setup.FindTotalResourceGivenToRaid(ResourceType.Gold);
		// Gold comes from what the raid took from the defender, and honour comes from the winning
		// resources. The steal panel appears only if at least one of them is positive.
		var stealHonour = setup.Rewards.WinningResources.Get(ResourceType.Honour);

		if(stealGold <= 0 && stealHonour <= 0)
		{
			GameObjectUtils.SetActiveIfExists(stealPanel, false);
		}
		else
		{
			GameObjectUtils.SetActiveIfExists(stealPanel, true);

			// Gold
			if(stealGold > 0)
			{
				if(this.stealRes)
				{
					// The bonus is taken back out so the label shows the base gold, with the bonus
					// percent appended in green. For example, 1200 gold with a 0.2 bonus shows
					// 1200 / 1.2 = 1000. The int cast truncates any fraction.
					if(goldBonus != 0f && stealGold > 0)
					{
						var goldWithoutBonus = (int)(stealGold / (1f + goldBonus));
						this.stealRes.AmountPostfix = " [00FF00]+" + StringUtils.Percent(goldBonus, "###") + "%";
						stealGold = goldWithoutBonus;
					}

					this.stealRes.SetType(ResourceType.Gold);
					this.stealRes.SetAmount(stealGold, false);
					GameObjectUtils.SetActiveIfExists(this.stealRes, true);
				}
			}
			else
			{
				// A null stealRes is tolerated here, but in the branch above a null stealRes skips
				// the gold entirely.
				GameObjectUtils.SetActiveIfExists(this.stealRes, false);
			}

			// Honor
			if(stealHonour > 0)
			{
				if(this.stealHonour)
				{
					// The same symbol can show a chest in the branch below, so its type is set
					// explicitly each time honour is shown.
					this.stealHonour.SetType(ResourceType.Honour);
					this.stealHonour.SetAmount(stealHonour, false);

					GameObjectUtils.SetActiveIfExists(this.stealHonour, true);
				}
			}
			else if(!isChest && setup.Rewards.WinningChest != null)
			{
				// If there is no honour whatsoever - display chest instead
				// Only display if this won't duplicate with PVP/daily campaign
				this.stealHonour.SetChest(setup.Rewards.WinningChest);

				GameObjectUtils.SetActiveIfExists(this.stealHonour, true);
			}
			else
			{
				GameObjectUtils.SetActiveIfExists(this.stealHonour, false);
			}
		}
	}

    /// <summary>
    /// Hides the button only. WasVideoWatched and IsConfirmingVideo are left as they are.
    /// </summary>
    internal void RemoveVideoButton()
    {
        GameObjectUtils.SetActiveIfExists(VideoButtonRoot, false);
    }
    

	/// <summary>
	/// Each nonzero, non-gold resource goes into the next bar, following the order of
	/// ResourcesByType. The enumerator is returned positioned on the last filled bar, so HideBars
	/// continues from the first unused one. If there are more resources than bars, MoveNext fails,
	/// Current becomes null and the extra resources are dropped.
	/// </summary>
	IEnumerator<ResourceAmountSymbol> FillBars(List<ResourceAmountSymbol> bars, StoredResources rewards)
	{
		var barsEnumerator = bars.GetEnumerator();
		foreach(var res in rewards.ResourcesByType)
		{
			if(res.Value == 0 || res.Key == ResourceType.Gold)
				continue;

			barsEnumerator.MoveNext();
			if(barsEnumerator.Current)
			{
				barsEnumerator.Current.Set(res.Key, res.Value);
				barsEnumerator.Current.gameObject.SetActive(true);
			}
		}

		return barsEnumerator;
	}

	/// <summary>
	/// Deactivates every bar after the enumerator's current position. A null entry is skipped.
	/// </summary>
	void HideBars(IEnumerator<ResourceAmountSymbol> bars)
	{
		while(bars.MoveNext())
		{
			if(bars.Current)
			{
				bars.Current.gameObject.SetActive(false);
			}
		}
	}

	protected override void TransitionDialogIn()
	{
		base.TransitionDialogIn();

		Sound.PostEvent("vs_whoosh_in");
	}

	/// <summary>
	/// Opens a two-button confirmation modal. IsConfirmingVideo stays true until either button
	/// runs. Confirming starts the ad with OnVideoResult as its callback and hides the video
	/// button. It marks the video as watched before any result arrives.
	/// </summary>
	public void WatchVideo()
	{
		IsConfirmingVideo = true;

		var data = new BasicDialog.DialogData("title-headline-1");

		data.Title = Lang.Tran("video-confirm-title", "Free Diamond Chest");
		data.Headline = Lang.Tran("video-confirm-headline", "Watch Video?");
		data.Body = Lang.Tran("video-confirm-body", "Would you like to watch a video to earn an extra chest?");

		var buttons = new Dictionary<string, Action>();
		buttons.Add(Lang.Tran("cancel", "Cancel"), () =>
		{
			IsConfirmingVideo = false;
		});
		buttons.Add(Lang.Tran("video-confirm-button", "Watch Now!"), () =>
		{
			// Play Ad
			Session.Instance.VideoAds.PlayAd(
				VideoAds.SourceTypes.PreBattle,
				OnVideoResult,
				battleSetup.BattleId,
				battleSetup.GetBattleType());

			// Hide video button since we are playing the ad
			GameObjectUtils.SetActiveIfExists(VideoButtonRoot, false);

			WasVideoWatched = true;
			IsConfirmingVideo = false;

		});

		data.Buttons = buttons;

		var dialog = BasicDialog.Show(data);

		if(dialog)
		{
			var panel = dialog.GetComponent<UIPanel>();

			if(panel)
			{
				// Depth 15 makes NGUI draw the modal above panels with a lower depth.
				panel.depth = 15;
			}
		}
	}

	/// <summary>
	/// The reward argument is not used here. A failed result leaves the result root hidden.
	/// </summary>
	void OnVideoResult(bool success, RewardTO reward)
	{
        // Display results if video successfully resulted in a reward
        if (success)
        {
            GameObjectUtils.SetActiveIfExists(VideoResultRoot, true);
        }
	}

    /// <summary>
    /// Set runs right after the prefab is added, before Unity calls Start, so RefreshVideo sees the
    /// setup.
    /// </summary>
    public static BattleIntroScreen Show(BattleWorldSetup setup)
    {
        var prefab = (GameObject)ResourceLoader.Instance.Load(PREFAB_RESOURCE);
        var dialog = RootUI.AddDialogPrefab<BattleIntroScreen>(prefab);
        dialog.Set(setup);
        return dialog;
    }
}
