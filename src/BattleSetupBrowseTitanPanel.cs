/*
 * Dialog listing titans taken from a TitanBrowserSettings object, either as a flat grid or, when
 * the titanBrowseColumns feature and CompactView are both on, as sections of columns. The static
 * Show methods fill the settings' titan list first and create the dialog only when it is
 * non-empty, otherwise showing a notice. ShowForMaterial and ShowForEvolutionMaterial configure
 * the settings and then set a private field that sends clicks to the enhance or evolve dialog.
 * Without that field, a click opens a single-titan dialog whose choice comes back through Select,
 * which may save it to the profile, raises OnTitanSelected and closes.
 */
using System;
using UnityEngine;

using wm = com.torvinex.wolf.config;


/// <summary>
/// View and select Titans.
/// </summary>
public class BattleSetupBrowseTitanPanel : BaseDialog {

	public SAPooledUITable titanGrid;
	public PortraitPanelSymbol gridTitanPrefab;
	public TitanCollectionSingleTitanDialog titanSelectDialogPrefab;
	public TitanCollectionColumn ColumnPrefab;
	public GameObject SpacerPrefab;

	public Action<wm.TitanTemplate> OnTitanSelected;

	/// <summary>
	/// Show replaces this after the prefab is added; Refresh skips the grid while Titans is null.
	/// </summary>
	public TitanBrowserSettings Settings = new TitanBrowserSettings();

	//If used to get material for enhance
	private wm.MaterialReward skipToUpgrade;

	//If used to increase titan rarity
	private wm.EvolutionMaterialReward skipToEvolution;

	protected override void Start() {
		base.Start();
		
		if(!string.IsNullOrEmpty(Settings.BrowserDescText)) {
			var descLabel = Dialog.DescLabel;
			if(descLabel != null) {
				descLabel.text = Settings.BrowserDescText;
			}
		}

		Refresh();
	}

	/// <summary>
	/// Clicks go to the upgrade material first, then to evolution only when the titanEvolve feature
	/// resolves true, and otherwise open the single-titan dialog.
	/// </summary>
	private void OnTitanClicked(wm.TitanTemplate titan) {
		if(skipToUpgrade != null) {
			TitanEnhanceDialog.Show(titan, skipToUpgrade, true);
		} else if (skipToEvolution != null &&
		           ConfigUtils.Resolve(Config.Shared.feature.titanEvolve, false)) 
		{
			//If we can evolving titans, allow them to do so
			TitanEvolveDialog.Show( titan, skipToEvolution );
			// The evolve path closes the browser; the enhance path leaves it open.
			Close();
		} else {
			GameObject dialog = RootUI.AddDialogPrefab(titanSelectDialogPrefab);
			if(dialog != null) {
				TitanCollectionSingleTitanDialog spellSelectDialog = dialog.GetComponent<TitanCollectionSingleTitanDialog>();
				if( spellSelectDialog != null )	{
					spellSelectDialog.Setup (Settings, titan, true);
					// A choice made in the single-titan dialog goes back through Select, which
					// also closes this browser.
					spellSelectDialog.OnTitanSelected += newTitan => { Select (newTitan); };

					if(!string.IsNullOrEmpty(Settings.OverWriteSelecButtonText)) {
						spellSelectDialog.SetButtonOverrideText(Settings.OverWriteSelecButtonText);
					}
					
					if (!Settings.CanPerformUpgrade) {
						spellSelectDialog.HideUpgradeButton();
					}
					
					if (Settings.ShowTitanTroopStats) {
						spellSelectDialog.ShowTitanTroopStats();
					}
				}
			}
		}
	}

	protected override void OnEnable() {
		base.OnEnable ();
		Refresh ();
	}

	override protected string GetTrackingAppFunnelPage() {
		return "canvas_browse_titan";
	}

	private void Select(wm.TitanTemplate titan) {
		if (Settings.AutoSaveSelection) {
			var userProfile = Session.Instance.Profile;
			var battleSetup = userProfile.Troops.BattleSetup;
			// A null titan clears titanId in the saved battle setup.
			battleSetup.titanId = titan == null ? null : titan.id;
			userProfile.Troops.SaveBattleSetup(battleSetup);
		}

		if (OnTitanSelected != null) {
			OnTitanSelected(titan);
		}

		Close();
	}

	public static BattleSetupBrowseTitanPanel Show( bool autoSave) {
		return Show(new TitanBrowserSettings { AutoSaveSelection = autoSave } );
	}

	public static BattleSetupBrowseTitanPanel Show(TitanBrowserSettings settings = null) {
		if(settings == null) {
			settings = new TitanBrowserSettings();
		}

		//Fetch the titans before showing
		settings.PopulateTitans();

		// PopulateTitans has just run, so an empty list means no dialog is created and callers
		// receive null.
		if(settings.Titans.Count > 0) {
			UnityEngine.Object BrowserPrefab = ResourceLoader.Instance.Load("UI/TitanBrowseDialog");
			BattleSetupBrowseTitanPanel dialog = RootUI.AddDialogPrefab<BattleSetupBrowseTitanPanel>(BrowserPrefab);
			dialog.Settings = settings;
			return dialog;
		} else {
			BasicDialog.Show(new BasicDialog.DialogData("title-headline-2") {
					Title = Lang.Tran("dialog-no-titans-title", "Titans"),
					Headline = Lang.Tran("dialog-no-titans-headline", "Sorry!"),
					Body = !string.IsNullOrEmpty(settings.NoTitansStringOverride) ? settings.NoTitansStringOverride : Lang.Tran("dialog-no-titans", "You haven't unlocked any Titans yet!")
			});
			return null;
		}
	}

	private void Refresh() {
		//Refresh the titans
		if(Settings.Titans != null) {
			if (ConfigUtils.Resolve(Config.Shared.feature.titanBrowseColumns, false) && Settings.CompactView) {
				// The compact column layout needs both the feature flag and CompactView, the same
				// test SetupPortraitPanelForTitan uses.
				this.titanGrid.PopulateSections(Settings.TitanColumnByElement, PopulateSectionHandle, PopulateSectionRowHandle);
			} else {
				this.titanGrid.Populate<PortraitPanelSymbol, wm.TitanTemplate>(this.gridTitanPrefab, Settings.Titans, SetupPortraitPanelForTitan);
			}
		}
	}

	private GameObject PopulateSectionHandle(SAPooledUITable table, int sectionIndex) {
		GameObject itemInstance;
		// Section 0 gets a new empty object instead of a pooled spacer, so no spacer is drawn
		// before the first section.
		if (sectionIndex == 0) { //Starting spacer
			itemInstance = new GameObject("StartOfTable");
		} else {
			itemInstance = table.GetPooledInstance(SpacerPrefab);
		}

		return itemInstance.gameObject;
	}

	private GameObject PopulateSectionRowHandle(SAPooledUITable table, TitanColumnDetail item, int sectionIndex, int cellIndex) {
		var column = table.GetPooledInstance<TitanCollectionColumn>(ColumnPrefab);
		column.SetupForTitanBrowser(item, SetupPortraitPanelForTitan);
		return column.gameObject;
	}

	private void SetupPortraitPanelForTitan(PortraitPanelSymbol portraitPanel, wm.TitanTemplate titan) {
		// Titans at level 0 are shown hidden. With UseTitanOnce, an unlocked titan already in
		// UsedTitans shows as selected if it won and as lost otherwise.
		PortraitPanelSymbol.TitanLockedType titanLockedType = (Settings.GetTitanLevel(titan.id) > 0) ? PortraitPanelSymbol.TitanLockedType.AsUnlocked : PortraitPanelSymbol.TitanLockedType.AsHidden;
		if (titanLockedType != PortraitPanelSymbol.TitanLockedType.AsHidden && Settings.UseTitanOnce && Settings.UsedTitans != null && Settings.UsedTitans.ContainsKey(titan.id)) {
			titanLockedType = Settings.UsedTitans[titan.id].Won ? PortraitPanelSymbol.TitanLockedType.AsSelected : PortraitPanelSymbol.TitanLockedType.AsLost;
		}
		
		portraitPanel.SetTemplate(titan, titanLockedType, false, Settings.SelectedTitanId, Settings.EnabledElement, Settings.ShowEventBonus, (skipToEvolution != null));
		portraitPanel.Button.ResetOnClick(button => OnTitanClicked(titan));

		if (ConfigUtils.Resolve(Config.Shared.feature.titanBrowseColumns, false) && Settings.CompactView) {
			portraitPanel.SetupCompactForSpellTower(Settings.PrioritiseSpecialAbility);
		}
	}

	public static void ShowForEvolutionMaterial(wm.EvolutionMaterialReward evolutionMaterial) {
		if (evolutionMaterial != null) {
			
			TitanBrowserSettings settings = new TitanBrowserSettings();
			// Keeps only titans that match the material's evolution filter and that the profile
			// can raise in rarity with this material.
			settings.Filter = (template) => {
				//Ensures at least one higher rarity exists, and needed nr of evolution material available for it
				return ConfigUtils.TitansMatch(template, evolutionMaterial.evolutionMaterial.titansFilter as wm.EvolutionTitansFilter) &&
					Session.Instance.Profile.Titans.CanUpgradeTitanRarity(template, evolutionMaterial.evolutionMaterial);
			};
			settings.ShowPreviewTitans = false;
			settings.UpgradeableOnly = false;
			settings.CanPerformUpgrade = false;
			settings.ShowPreviewTitans = true;
			settings.NoTitansStringOverride = Lang.Tran("dialog-no-titans-for-primus", "You have no titans of this type to upgrade");
			settings.CompactView = false;
			settings.BrowserDescText = Lang.Tran("titan-evolve-select-desc", "The ancient you select to ascend will be upgraded in rarity!");
			
			// Show returns null when the filter leaves no titans, so the evolution redirect is set
			// only on a created panel.
			var browsePanel = Show(settings);
			if (browsePanel != null)
			{
				browsePanel.skipToEvolution = evolutionMaterial;
			}
		}
	}
	
	public static void ShowForMaterial(wm.MaterialReward material) {
		// With no enhance template for the material id, no dialog is shown.
		wm.EnhanceMaterialTemplate template = Config.Shared.GetEnhanceMaterialById(material.material_id);
		
		if(template != null) {
			
			TitanBrowserSettings settings = new TitanBrowserSettings();

			settings.ShowPreviewTitans = false;
			settings.UpgradeableOnly = true;
			settings.NoTitansStringOverride = Lang.Tran("dialog-no-titans-for-primus", "You have no titans of this type to upgrade");
			
			// Only a non-wildcard material sets SortElement, to the material's element.
			if(template.materialElement != wm.TitanElementType.TitanElementWildcard) {
				settings.SortElement = template.materialElement;
			}
			
			var browsePanel = Show(settings);
			if(browsePanel != null) {
				browsePanel.skipToUpgrade = material;
			}
		}
	}
}
