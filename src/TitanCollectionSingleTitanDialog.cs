/*
 * Full-screen view of one titan; the player can page through titans, select one for battle, or
 * open the upgrade dialog. Setup stores the browser settings and calls SetTitan, which swaps the
 * full-screen background and runs Refresh. Refresh redraws the labels, buttons, portrait, locked
 * state, ability icon and background sound from the current titan and its level in the settings.
 * Start wires the buttons afterwards, so Setup must run first, as TitanClicked does right after
 * adding the dialog. Refresh runs again whenever the dialog is shown or returns to the top.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.torvinex.wolf.config;
using com.torvinex.wolf.extensions;
using System.Linq;
using SA.Foundation.Events;

public class TitanCollectionSingleTitanDialog : BaseDialog {

	public ButtonSymbol SelectButton;
	public ButtonSymbol UpgradeButton;
	public ButtonSymbol PrevButton;
	public ButtonSymbol NextButton;
	public UILabel LevelLabel;
	
	public RoosterSymbol Rooster;

	public PortraitPanelSymbol Portrait;
	
	public List<GameObject> ObjectsDisabledWhenLocked;
	public List<GameObject> ObjectsEnabledWhenLocked;
	
	public Action<TitanTemplate> OnTitanSelected;

	/// <summary>Spawns troop stats when showTitanTroopStats is called.</summary>
	public LabelSymbol TroopStatPrefab;
	
	/// <summary>Populated with troop stats when showTitanTroopStats is called.</summary>
	public SAPooledUITable TroopStatsTable;

	[SerializeField]
	private UIScrollView descScrollView;

	// The special ability icon. Only active when a Titan is unlocked.
	[SerializeField]
	private UISprite specialAbilities;

	/// <summary>
	/// Created outside this dialog under RootUI's background holder, so Close and OnDestroy destroy
	/// it explicitly.
	/// </summary>
	private GameObject background;
	/// <summary>
	/// Once set by ShowTitanTroopStats it stays on, so every later Refresh keeps showing stats
	/// instead of the description.
	/// </summary>
	private bool showTitanTroopStats = false;
	
	private TitanBrowserSettings settings;
	private TitanTemplate titan;
	private bool isPlayer;
	
	public Camera myCamera;
	public GameObject foreground;
	
	public float RotateRateX = 0.02f;
	public float RotateRateY = 0.015f;

	/// <summary>
	/// Sound key started by the last Refresh, kept so it can be stopped before another starts or
	/// when the dialog is destroyed.
	/// </summary>
	private string currentBackgroundSound;
	
	protected override void Start()
	{
		base.Start();

		// Browsing list for Prev/Next, narrowed to settings.EnabledElement unless that is the
		// wildcard; the lambdas below capture this local list.
		List<TitanTemplate> titans = settings.Titans;

		if ( settings.EnabledElement != TitanElementType.TitanElementWildcard )
		{
			titans = titans.FindAll(x => x.elementType == settings.EnabledElement);
		}

		if (SelectButton != null)
		{
			SelectButton.OnClick += a =>
			{
				// A caller-supplied OnTitanSelected takes precedence; otherwise only the player's
				// own view saves the titan's id, or null, into the battle setup. The dialog closes
				// in every case.
				if (OnTitanSelected != null)
				{
					OnTitanSelected(Portrait.TitanTemplate);
				}
				else if (isPlayer)
				{
					UserProfile profile = Session.Instance.Profile;
					var battleSetup = profile.Troops.BattleSetup;

					battleSetup.titanId = titan != null ? titan.id : null;
					profile.Troops.SaveBattleSetup(battleSetup);
				}

				Close();
			};
		}
			
		if ( this.UpgradeButton != null )
		{
			this.UpgradeButton.OnClick += OnUpgradeClicked;
		}

		if ( PrevButton != null && Portrait != null )
		{
			PrevButton.ResetOnClick(button =>
				{
					int curIndex = titans.IndexOf(titan);
					// Wraps around: with 5 titans, index 0 goes to (0+5-1)%5 = 4. A titan missing
					// from the list gives IndexOf -1, so Prev lands on index 3.
					SetTitan( titans[(curIndex + titans.Count - 1) % titans.Count]);
				}
			);
		}
		
		if ( NextButton != null && Portrait != null )
		{
			NextButton.ResetOnClick(button =>
				{
					int curIndex = titans.IndexOf(titan);
					// With 5 titans, index 4 goes to (4+5+1)%5 = 0, and a missing titan (-1) goes
					// to index 0.
					SetTitan( titans[(curIndex + titans.Count + 1) % titans.Count]);
				}
			);
		}
	}

	void OnUpgradeClicked(ButtonSymbol obj)
	{
		if ( CanUpgrade(true) )
		{
			TitanEnhanceDialog.Show(titan, null, false);
		}
	}

	/// <summary>
	/// Only the player's own titans with a next level above 1 qualify, and that level must not
	/// exceed the smaller of the titan's maximum and the shrine cap. Example: with maximum 20, cap
	/// 10 and next level 11, the first check fails. Since 11 &lt; 20 and showDialog is set,
	/// CheckRequirementsForLevel runs only to show the shrine-required dialog, and the method
	/// returns false. A next level past the titan's maximum returns false with no dialog.
	/// </summary>
	private bool CanUpgrade( bool showDialog )
	{
		if ( isPlayer )
		{
			int nextLevel = TitanUtils.GetNextLevel(titan);
			if ( nextLevel > 1 )
			{
				PlayerTitans pt = Session.Instance.Profile.Titans;
				int maxLevelPossible = Mathf.Min(TitanUtils.GetMaxLevelNumber(titan), pt.TitanLevelCap);
				if ( nextLevel <= maxLevelPossible )
				{
					if ( CheckRequirementsForLevel(titan, nextLevel, showDialog) )
					{
						return true;
					}
				}
				else if ( showDialog && nextLevel < TitanUtils.GetMaxLevelNumber(titan) )
				{
					CheckRequirementsForLevel(titan, nextLevel, showDialog);					
				}
			}
		}
		
		return false;
	}


	protected override string GetTrackingAppFunnelPage ()
	{
		return "titan_collection_detail";
	}
	
	public override void DialogShown ()
	{
		base.DialogShown ();
		
		Refresh();
	}

	/// <summary>
	/// Refreshes when the dialog is shown and again when it returns to the top, so the level and
	/// button state are read again from the settings and profile.
	/// </summary>
	public override void MovedDialogToTop ()
	{
		base.MovedDialogToTop ();
		Refresh();
	}

	public override void Close()
	{
		base.Close ();
		
		RemoveBackground();
	}
		
	void OnDestroy()
	{
		// Stops the sound started by Refresh; RemoveBackground checks for null, so running it
		// after Close does nothing more.
		if ( currentBackgroundSound != null )
		{
			Sound.PostStopEvent(currentBackgroundSound, this.gameObject);
			currentBackgroundSound = null;
		}
		RemoveBackground();
	}
	
	private void RemoveBackground()
	{
		if (background != null)
		{
            Destroy(background);
			background = null;
		}
	}
	
	public void SetUp(TitanTemplate titan, PlayerTitans userTitans, bool player, List<TitanTemplate> titanList)
	{
		Setup(new TitanBrowserSettings { Titans = titanList }, titan, player);
	}
	
	public void Setup( TitanBrowserSettings settings, TitanTemplate titan, bool player)
	{
		this.isPlayer = player;
		this.settings = settings;
		
		// Runs before SetTitan, whose Refresh reads titan levels and used titans from these
		// settings.
		settings.PopulateTitans();

		SetTitan(titan);
	}
	
	
	private void SetTitan( TitanTemplate titan )
	{
		this.titan = titan;

		if (descScrollView)
		{
			descScrollView.ResetPosition();
		}

		// The old background is destroyed on every switch; a new one is made only when a titan is
		// given.
		if ( background )
		{
            Destroy(background);
		}

		if ( titan != null )
		{
			background = TitanUtils.CreateFullScreenBackground(RootUI.Instance.CustomBackgroundHolder, titan);
		}

		Refresh();
	}

	private void Refresh()
	{
		foreground = null;

		string backgroundSoundKey = null;

		if ( titan != null )
		{
			// The level comes from the settings, not the profile, so it can be positive for a
			// titan whose profile level is zero; that case is labelled GUEST below.
			int titanLevel = settings.GetTitanLevel( titan.id );
			
			LevelLabel.text = Lang.Tran("level-n", new Dictionary<string, string>{{"Level", titanLevel.ToString()}});

			int nextLevel = TitanUtils.GetNextLevel(titan);

			bool canAttemptAgain = true;
			if (settings != null && settings.UseTitanOnce)
			{
				if (settings.UsedTitans != null && settings.UsedTitans.ContainsKey(titan.id))
				{
					canAttemptAgain = false;
				}
			}

			// Selecting needs a level of at least 1 and the player's own view; when UseTitanOnce
			// is set, the titan must also be absent from UsedTitans.
			SelectButton.Enabled 		= (titanLevel >= 1 && isPlayer) && canAttemptAgain;
			// Checked against the titan's maximum only, not the shrine cap, so a titan held back
			// by the shrine keeps the button enabled and the click explains the requirement
			// through CanUpgrade.
			this.UpgradeButton.Enabled 	= (nextLevel > 1)
			    && isPlayer 
			    && nextLevel <= TitanUtils.GetMaxLevelNumber(titan);

			
			Portrait.SetTemplate(titan, PortraitPanelSymbol.TitanLockedType.AsLocked, false, null, TitanElementType.TitanElementWildcard, true, false);

			UpdateTitanTroopStatsOrDesc();
			UpdateSpecialAbility( titanLevel );

			//Change the rarity name
			if ( titanLevel > 0 && Session.Instance.Profile.Titans.GetTitanLevel(titan.id) <= 0 && Portrait.RarityName )
			{
				Portrait.RarityName.text = Lang.Tran("titan-guest", "GUEST");
			}
	
			if (descScrollView)
			{
				descScrollView.ResetPosition();
			}

			// Disables objects if the Titan is locked.
			if( ObjectsDisabledWhenLocked != null )
			{
				foreach( GameObject go in this.ObjectsDisabledWhenLocked )
				{
					GameObjectUtils.SetActiveIfExists( go, titanLevel > 0 );
				}
			}

			// Enables objects if the Titan is locked.
			if( ObjectsEnabledWhenLocked != null )
			{
				foreach( GameObject go in this.ObjectsEnabledWhenLocked )
				{
					GameObjectUtils.SetActiveIfExists( go, titanLevel <= 0 );
				}
			}

			if ( Rooster != null )
			{
				// The formula reads the titan field each time it is evaluated. It gives 1 when the
				// player can upgrade the current titan right now and 0 otherwise.
				Rooster.SetRoosterFormula( () => { return (isPlayer && TitanUtils.IsTitanUpgradeableRightNow(Session.Instance.Profile, titan, null)) ? 1 : 0; });
			}

			SetLockedBackground( titanLevel <= 0 );

			if (titan != null)
			{
				backgroundSoundKey = titan.backgroundSoundKey;
			}
		}

		// The previous sound is stopped even when the new key is the same, so that sound restarts;
		// a null titan leaves only the stop.
		if (currentBackgroundSound != null)
		{
			Sound.PostStopEvent(currentBackgroundSound, this.gameObject);
		}


		currentBackgroundSound = backgroundSoundKey;

		if (currentBackgroundSound != null)
		{
			Sound.PostEvent(currentBackgroundSound, this.gameObject);
		}
	}
	
	
	private void SetLockedBackground( bool bw )
	{
		if ( background != null )
		{
			var b = background.GetComponent<TitanBackground>();
			if ( b != null )
			{
				b.SetToLockedState(bw);
			}
		}
	}
	
	private bool CheckRequirementsForLevel( TitanTemplate titan, int level, bool showDialog )
	{
		bool success = true;
		
		UserProfile profile = Session.Instance.Profile;
		
		int shrineLevel = profile.Titans.TitanLevelCap;
		
		// Fails when the shrine's level cap is below the requested level; the message asks for
		// shrine level TitanShrineLevel + 1, for example level 4 when the shrine is at 3.
		if ( shrineLevel < level )
		{
			if ( showDialog )
			{
				var diag = new RequirementDialogData();

				string levelString = (profile.Titans.TitanShrineLevel + 1).ToString();
				
				diag.Title 	= Lang.Tran("level-n-shrine-required", new Dictionary<string, string> { { "Level", levelString } }, "Level [Level] Titan Shrine required");
				diag.Desc 	= Lang.Tran("you-need-to-upgrade-your-shrine-to-level-n-to-upgrade", new Dictionary<string, string> { { "Level", levelString }, { "TitanName", Lang.Tran(titan.name) }}, "You need to upgrade your Titan Shrine to level [Level] to upgrade [TitanName].");
				diag.CTA 	= Lang.Tran("button-ok");
				
				RequirementDialog.Show(diag);
			}
			
			success = false;
		}
		
		return success;
	}

	/// <summary>
	/// Hides the upgrade button.
	/// </summary>
	public void HideUpgradeButton()
	{
		GameObjectUtils.SetActiveIfExists(this.UpgradeButton, false);
		// Rooster is hidden along with the button, since its count only concerns upgrades.
		GameObjectUtils.SetActiveIfExists(this.Rooster, false);
	}

	/// <summary>
	/// Shows the titan troop stats instead of the description.
	/// </summary>
	public void ShowTitanTroopStats()
	{
		this.showTitanTroopStats = true;
		UpdateTitanTroopStatsOrDesc();
	}

	/// <summary>
	/// Update titan troop stats or the description depending on local state.
	/// </summary>
	private void UpdateTitanTroopStatsOrDesc()
	{
		if( this.showTitanTroopStats && titan != null && titan.battleTroop != null)
		{
			GameObjectUtils.SetActiveIfExists(this.TroopStatsTable, true);
			GameObjectUtils.SetActiveIfExists(this.descScrollView, false);
			if (this.TroopStatsTable && this.TroopStatPrefab)
			{
				// Stats use the profile's level, raised to at least 1, so a locked titan still
				// shows level-1 numbers.
				List<EntityStat> statEntries = TitanUtils.GetBattleTroopStats(titan, Math.Max(1, UserProfile.Current.Titans.GetTitanLevel(titan)));
				this.TroopStatsTable.Populate(TroopStatPrefab as LabelSymbol, statEntries, (ui, stat) =>
					{
						ui.SetText(EntityStatDisplayUtils.GetLocalisedName(stat));
						ui.SetText2(EntityStatDisplayUtils.GetLocalisedValue(stat));
					});
			}
		}
		else
		{
			GameObjectUtils.SetActiveIfExists(this.TroopStatsTable, false);
			GameObjectUtils.SetActiveIfExists(this.descScrollView, true);
		}
	}

	/// <summary>
	/// Sets the text and the icon depending on the special ability.
	/// </summary>
	private void UpdateSpecialAbility( int titanLevel )
	{
		if( this.specialAbilities )
		{
			// Hidden first, then shown only for a titan with a positive level; a defensive ability
			// takes precedence over a battle troop.
			this.specialAbilities.gameObject.SetActive(false);

			if (titanLevel > 0)
			{
				if (titan.defensiveAbility != null && titan.defensiveAbility.ability != null)
				{
					var defensiveAbilityTemplate = this.titan.defensiveAbility;
					
					this.specialAbilities.gameObject.SetActive(true);
					ResourceLoader.Instance.LoadInto(specialAbilities, defensiveAbilityTemplate.uiImage);
					var effects = TitanUtils.FindDefenceBuildingEffects(titan, titanLevel);

					var tooltipAnchor = this.specialAbilities.gameObject.GetComponent<SpellTooltipAnchor>();

					tooltipAnchor.ConstrainWithinViewport = true;

					if (tooltipAnchor != null)
					{
						var title = Lang.Tran("spell-with-rank", new Dictionary<string, string>()
							{
								{"spell", Lang.Tran(defensiveAbilityTemplate.title)},
								{"rank", StringUtils.AddCommasToNumber(TitanUtils.CalcDefensiveBuildingRank(titan, titanLevel))}
							});
						tooltipAnchor.SetTexts(title, SpellUtils.GetDetailTextForDefensiveAbility(defensiveAbilityTemplate, effects), string.Empty);
					}
				}
				else if (this.titan.battleTroop != null)
				{
					this.specialAbilities.gameObject.SetActive(true);
					ResourceLoader.Instance.LoadInto(specialAbilities, this.titan.battleTroop.uiImage);

					var tooltipAnchor = this.specialAbilities.gameObject.GetComponent<SpellTooltipAnchor>();
					tooltipAnchor.ConstrainWithinViewport = true;
					var title = Lang.Tran("spell-with-rank", new Dictionary<string, string>()
						{
							{"spell", Lang.Tran("titan-dragon-power")},
							{"rank", StringUtils.AddCommasToNumber(TitanUtils.CalcBattleTroopRank(titan, titanLevel))}
						});

					tooltipAnchor.SetTexts(title, Lang.Tran(this.titan.battleTroop.description), string.Empty);
				}
			}
		}
	}

	public void SetButtonOverrideText(string buttonText)
	{
		SelectButton.SetText(buttonText);
	}
}
