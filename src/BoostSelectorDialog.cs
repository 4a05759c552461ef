/*
 * Lists the player's owned boosts, narrowed by an optional predicate, in a pooled grid, and
 * reports the picked boost through a callback before closing. Show loads the prefab and stores the
 * callback and filter. Start then subscribes to inventory changes and populates the grid, so the
 * list is rebuilt on every inventory change until OnDestroy unsubscribes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.torvinex.wolf;
using com.torvinex.wolf.config;

public class BoostSelectorDialog : BaseDialog {
	public BoostSelectorItem ItemPrefab;
	public SAPooledUITable Grid;
		
	public BoostPurchaseDialog PurchaseDialogPrefab;
	public ButtonSymbol MoreButton;
	
	public ButtonSymbol MoreInfo;
	public string TutorialSlideId = "battleBoosts";
	
	Action<BaseBoost> onBoostSelected;
	Predicate<BaseBoost> filter;
	
	protected override void Start(){
		base.Start();
		Session.Instance.Profile.Inventory.InventoryChanged += OnBoostsChanged;
		Populate();
	}
	
	void OnDestroy(){
		if(Session.HasProfile){
			Session.Instance.Profile.Inventory.InventoryChanged -= OnBoostsChanged;
		}
	}
	
	void OnBoostsChanged(){
		Populate();
	}
	
    void Populate()
    {
		List<OwnedBoost> boosts = Session.Instance.Profile.Inventory.FindOwnedBoosts(filter);
		
		// Place any boosts relavent to an active event at the top
		List<String> eventBoostIds = ResourceDropEventUtils.GetAllBattleBoostIdsRelatedToActiveEvent(TileWorld.Primary);
		// iCount stays valid because each move keeps the count. Removing at i and inserting at 0
		// shifts the earlier items right, so matching boosts end up in reverse order. Example:
		// [A,B,C] with B and C matching gives [B,A,C] at i=1, then [C,B,A] at i=2.
		for (int i = 0, iCount = boosts.Count; i < iCount; ++i) {
			var boost = boosts[i];
			if (eventBoostIds.Exists(b => b == boost.boost.id)){
				boosts.RemoveAt(i);
				boosts.Insert(0, boost);
			}
		}
		
        Grid.Populate<BoostSelectorItem, OwnedBoost>(ItemPrefab, boosts, (ui, item) => {
			// Selecting a row calls the callback if one was given, then closes the dialog.
			ui.Setup(item, (boost) => {
				if (onBoostSelected != null){
					onBoostSelected(boost);
				}
				Close ();
			});
		});
		
		// This is rechecked on every repopulate, so the More button follows the availability of a
		// purchase chest.
		if (MoreButton != null){
			if (BoostPurchaseDialog.HasPurchasableChest()){
				MoreButton.Enable();
			} else {
				MoreButton.Disable();
			}
		}
		
		// Both disables and hides More Info when no tutorial slide exists under TutorialSlideId.
		var slide = Config.Shared.GetTutorialSlideById(TutorialSlideId);
		if (slide == null){
			Logger.Debug("Disabling More Info button as the tutorial slide does not exist");
			MoreInfo.Disable();
			MoreInfo.gameObject.SetActive(false);
		}
    }
	public void OnClickMore(){
		BoostPurchaseDialog.Show(PurchaseDialogPrefab);
	}
	
	public void OnMoreInfo(){
		TutorialSlideDialog.ShowDialog(TutorialSlideId);
	}
	
	public static BoostSelectorDialog Show(Action<BaseBoost> onBoostSelected, Predicate<BaseBoost> filter = null){
		var prefab = ResourceLoader.Instance.Load(Config.Shared.uiConfig.boostSelectorDialog);
		var dialog = RootUI.AddDialogPrefab(prefab).GetComponent<BoostSelectorDialog>();
		// Assigned right after instantiation, while Populate first runs from Start, which Unity
		// calls later, so the filter is in place for the first population.
		dialog.onBoostSelected = onBoostSelected;
		dialog.filter = filter;
		return dialog;
	}
}
