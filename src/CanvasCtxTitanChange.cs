/*
 * Shows a portrait of the profile's selected titan and a badge counting titans that can be
 * upgraded right now. ChangeClicked opens the titan browser. Populate draws the portrait and then
 * installs the badge formula, and OnEnable asks the badge to recount. The portrait is reassigned
 * only when the selected titan differs from the one drawn last.
 */
using UnityEngine;
using System.Collections.Generic;
using com.torvinex.wolf.config;

public class CanvasCtxTitanChange : CanvasContextBase
{
		[SerializeField]
		private PortraitPanelSymbol portrait;
		
		[SerializeField]
		private RoosterSymbol rooster;

		private TitanTemplate lastTitan;
	
		public override void Populate(TileEntity entity)
		{
			base.Populate(entity);
			Update();
			SetUpRooster();
		}
		
		private void SetUpRooster()
		{
			if (rooster != null)
			{
				// The badge gets a callback rather than a fixed number, so each refresh recounts
				// against the current inventory and titans.
				rooster.SetRoosterFormula((RoosterDelegate)GetNumUpgradeableTitans);
			}
		}

		private int GetNumUpgradeableTitans()
		{
			int result = 0;

			UserProfile profile = Session.Instance.Profile;
			// Materials are read once and passed into every per-titan check, so the loop does not
			// fetch the inventory again for each titan.
			List<MaterialReward> materials = profile.Inventory.GetAllMaterials();
			List<TitanTemplate> titans = profile.Titans.FindTitansAvailable(null, false);
			foreach (TitanTemplate titan in titans)
			{
				if (TitanUtils.IsTitanUpgradeableRightNow(profile, titan, materials))
				{
					result++;
				}
			}

			return result;
		}

		private void Update()
		{
			if ((CurrentEntity !=  null) && Session.Exists)
			{
				TitanTemplate titan = Session.Instance.Profile.Titans.GetSelectedTitan();
				// lastTitan starts null, so the first call that finds a selected titan always
				// draws it. If the selection later becomes null, SetTemplate is called with null.
				if (titan != lastTitan)
				{
					lastTitan = titan;
					if (portrait)
					{
						portrait.SetTemplate(titan, PortraitPanelSymbol.TitanLockedType.AsUnlocked);
					}
				}
			}
		}

		private void OnEnable()
		{
			if (rooster != null)
			{
				rooster.Refresh();
			}
		}

		public void ChangeClicked()
		{
			string selectTitanId = null;
			var currentTitan = Session.Instance.Profile.Titans.GetSelectedTitan();
			if (currentTitan != null)
			{
				selectTitanId = currentTitan.id;
			}
			
			// The current titan's id, or null when none is selected, is passed so the browser can
			// preselect it.
			BattleSetupBrowseTitanPanel.Show(new TitanBrowserSettings(){
					AutoSaveSelection = true,
					SelectedTitanId = selectTitanId
			});
		}
}
