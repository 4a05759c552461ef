/*
 * Dialog for one titan, with select, upgrade and previous/next buttons that cycle through a list
 * given by SetTitans. SetTitan updates the portrait, replaces the full-screen background made from
 * the titan and refreshes the level label and upgrade button. The background is destroyed on Close
 * and OnDestroy. Select reports the portrait's current titan through OnTitanSelected before
 * closing, and Upgrade first checks the shrine's level cap, showing a requirement dialog when the
 * next level is over it.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using wm = com.torvinex.wolf.config;
using System;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Dialog for viewing a single Titan 
/// </summary>
public class BattleSetupTitanDetailDialog : BaseDialog {

	public ButtonSymbol SelectButton;
	public ButtonSymbol UpgradeButton;
	public ButtonSymbol PrevButton;
	public ButtonSymbol NextButton;

	public UILabel LevelLabel;
	public PortraitPanelSymbol Portrait;

	public BattleSetupTitanUpgradeDialog upgradeDialogPrefab;

	public Action<wm.TitanTemplate> OnTitanSelected;

	private GameObject background;

	private IList<wm.TitanTemplate> titans;

	public Camera myCamera;
	public GameObject foreground;

	void Awake()
	{
		if(SelectButton != null)
		{
			SelectButton.OnClick += (ButtonSymbol a) => {
				if (OnTitanSelected != null) {
					OnTitanSelected(Portrait.TitanTemplate);
				}
				
				Close ();
			};
		}
		
		if(UpgradeButton != null)
		{
			UpgradeButton.OnClick += OnUpgradeClicked;
		}
		
		// SetTitans must run before prev or next is clicked, since both handlers index into
		// titans.
		if(PrevButton != null && Portrait != null) {
			PrevButton.ResetOnClick(button => {
				int index = titans.IndexOf(Portrait.TitanTemplate);
				
				// Adding Count keeps the index non-negative: at index 0 of 5, (0+5-1)%5 = 4 wraps
				// to the last titan.
				SetTitan(titans[((index + titans.Count) - 1) % titans.Count]);
			});
		}
		
		if(NextButton != null && Portrait != null) {
			NextButton.ResetOnClick(button => {
				int index = titans.IndexOf(Portrait.TitanTemplate);
				
				// Wraps from last to first: index 4 of 5 gives (4+5+1)%5 = 0.
				SetTitan(titans[(index + titans.Count + 1) % titans.Count]);
			});
		}


	}

	private void OnUpgradeClicked(ButtonSymbol obj) {
		int level = TitanUtils.GetNextLevel(Portrait.TitanTemplate);
		if(CheckRequirementsForLevel(Portrait.TitanTemplate, level)){
			// A next level of 0 or below opens nothing; Refresh also hides the button in that
			// case.
			if(level > 0)
			{
				TitanEnhanceDialog.Show( Portrait.TitanTemplate, null, false );
			}
		}
	}

	override protected string GetTrackingAppFunnelPage() {
		return "battle_titan_detail";
	}


	/********************Inherited*********************************************/
	public override void DialogShown ()
	{
		base.DialogShown ();
		this.Refresh ();
	}

	public override void MovedDialogToTop ()
	{
		base.MovedDialogToTop ();
		this.Refresh();
	}

	public override void Close ()
	{
		base.Close ();
		// The background is a separate object under RootUI's background holder, so it must be
		// destroyed here as well as in OnDestroy.
		RemoveBackground();
	}

	private void OnDestroy() {
		RemoveBackground();
	}

	private void RemoveBackground() {
		if (this.background != null) {
			GameObject.Destroy(this.background);
			// Clearing the field keeps OnDestroy after Close from destroying it again.
			this.background = null;
		}
	}

	/********************My methods********************************************/

	public void SetTitan(wm.TitanTemplate titan) {
		if (this.Portrait) {
			this.Portrait.SetTemplate(titan, PortraitPanelSymbol.TitanLockedType.AsUnlocked);
		}

		if (this.background) {
			// The previous titan's background is destroyed before the new one is created, so only
			// one is shown.
			GameObject.Destroy(this.background);
		}
		if (titan != null) {
			this.background = TitanUtils.CreateFullScreenBackground(RootUI.Instance.CustomBackgroundHolder,titan);
		}

		this.Refresh();
	}

	public void SetTitans(ICollection<wm.TitanTemplate> titans)
	{
		this.titans = titans.ToList();
	}

	private void Refresh() {
		foreground = null;
		if (this.Portrait.TitanTemplate != null) {
			// Level Text
			int titanLevel = Session.Instance.Profile.Titans.GetTitanLevel(this.Portrait.TitanTemplate);
			this.LevelLabel.text = Lang.Tran("level-n", new Dictionary<string, string> { { "Level", titanLevel.ToString() } });


			//Upgrade Button
			int nextLevel = TitanUtils.GetNextLevel(this.Portrait.TitanTemplate);
			// The upgrade button shows only when a next level exists, and its resource amount
			// child is hidden.
			this.UpgradeButton.gameObject.SetActive(nextLevel > 0);
			if(nextLevel > 0) {
				ResourceAmountSymbol ras = this.UpgradeButton.GetComponentInChildren<ResourceAmountSymbol>();
				if(ras != null) {
					ras.Hide();
				}
			}

			//Update Portrait
			this.Portrait.SetTemplate(this.Portrait.TitanTemplate, PortraitPanelSymbol.TitanLockedType.AsUnlocked);
		}
	}

	protected override void Update() {
		base.Update();
			
	}
		

	private bool CheckRequirementsForLevel(wm.TitanTemplate titan, int level)
	{
		bool requirementsMet = true;
		UserProfile userProfile = Session.Instance.Profile;
		
		int maxTitanLevel =  userProfile.Titans.TitanLevelCap;
		// Example: with a cap of 20 and a next level of 21, the dialog asks for shrine level
		// TitanShrineLevel+1 and the upgrade is blocked.
		if (maxTitanLevel < level){
			string shrineLevel =  (userProfile.Titans.TitanShrineLevel + 1).ToString();
			RequirementDialogData dialogData = new RequirementDialogData {
				Title = Lang.Tran("level-n-shrine-required", new Dictionary<string, string> { { "Level", shrineLevel} }, "Level [Level] Titan Shrine required"),
				Desc = Lang.Tran("you-need-to-upgrade-your-shrine-to-level-n-to-upgrade", new Dictionary<string, string> { { "Level", shrineLevel}, {"TitanName",Lang.Tran(titan.name)} }, "You need to upgrade your Titan Shrine to level [Level] to upgrade [TitanName]."),
				CTA = Lang.Tran("button-ok")
			};
			RequirementDialog.Show(dialogData);
			
			requirementsMet = false;
		}
		
		return requirementsMet;
	}
}
