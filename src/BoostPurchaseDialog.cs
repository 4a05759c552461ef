/*
 * Presents one purchasable boost chest, drawn from either the live-config shop chests or the
 * static shop config, depending on the liveConfigChestsEnabled flag (false when it cannot be
 * resolved). The static Show resolves the chest, creates the dialog from the prefab and calls the
 * matching Setup. Setup fills the portrait and the player's current balance of the cost resource,
 * then registers the instance in Current. OnClick hands the stored chest to the shared shop
 * purchase handler. OnDestroy clears Current only while it still points at this instance.
 */
using UnityEngine;
using System;
using com.torvinex.wolf;
using com.torvinex.wolf.config;

public class BoostPurchaseDialog : BaseDialog {
	[SerializeField] private ResourceAmountSymbol balanceAmount;
	[SerializeField] private PortraitPanelSymbol itemPortrait;
	[SerializeField] private Countdown countdownClock;
	[SerializeField] private ButtonSymbol disableButton;
	
	/// <summary>
	/// Assigned by either Setup and cleared in OnDestroy; GetAutoOpenClientChestId reports a chest
	/// id only while a dialog is registered here.
	/// </summary>
	public static BoostPurchaseDialog Current;
	/// <summary>
	/// Only one of these two fields is filled, matching the branch taken when the dialog was shown;
	/// OnClick picks which one to pass by reading the flag again at click time.
	/// </summary>
	private ShopChestItem chestItem;
	private com.torvinex.wolf.liveconfig.ShopChestConfig chestConfig;
	
	/// <summary>
	/// Returns null when no dialog is open or no chest resolves, otherwise the id of the chest from
	/// whichever source the flag selects now.
	/// </summary>
	public static string GetAutoOpenClientChestId(){
		if (Current != null){
			if (Config.Shared.feature.liveConfigChestsEnabled.Resolve(false)){
				com.torvinex.wolf.liveconfig.ShopChestConfig chest = GetBoostPurchaseLiveChest();
				if (chest != null){
					return chest.chestId;
				}
			} else {
				ShopChestItem chest = GetBoostPurchaseChest();
				if (chest != null){
					return chest.chestId;
				}
			}
		}
		return null;
	}
	
	public static bool HasPurchasableChest(){
		
		if (Config.Shared.feature.liveConfigChestsEnabled.Resolve(false)){
			return GetBoostPurchaseLiveChest() != null;
		} else {
			return GetBoostPurchaseChest() != null;
		}
	}
	
	/// <summary>
	/// Array.Find returns the first live shop chest whose chestId equals the UI config's
	/// boostClientChest id and that ResourceDropEventUtils reports as enabled at the current server
	/// time, or null when none matches.
	/// </summary>
	static com.torvinex.wolf.liveconfig.ShopChestConfig GetBoostPurchaseLiveChest(){
		var clientChest = Config.UIConfig.boostClientChest;
		if (clientChest != null){
			
			var shopChests = Config.LiveConfig.shopChests;
			// Server time, not the device clock, decides whether the chest is enabled.
			var timeStamp = (ulong)ServerTime.Instance.GetCurrentTimeLong();
			var result = Array.Find(shopChests, item => 
			{
				if (item.chestId != clientChest.id){
					return false;
				}
				
				if (!ResourceDropEventUtils.IsLiveChestEnabled(item, timeStamp)) {
					return false;
				}
				
				return true;
			});
			
			return result;
		}
		
		return null;
	}
	
	/// <summary>
	/// Falls back to a chest looked up by a fixed id when the UI config names none; the result can
	/// still be null if that id is absent.
	/// </summary>
	static ShopChestItem GetBoostPurchaseChest(){
		var chest = Config.UIConfig.boostChest;
		if (chest == null){
			chest = Config.Shared.GetShopChestById("boost-chest-rare");
		}
		return chest;
	}
	
	/// <summary>
	/// Nothing is created when the prefab is null or no chest resolves; callers get null in that
	/// case.
	/// </summary>
	public static BoostPurchaseDialog Show(BoostPurchaseDialog prefab){
		if (Config.Shared.feature.liveConfigChestsEnabled.Resolve(false)){
			var chestConfig = BoostPurchaseDialog.GetBoostPurchaseLiveChest();
			if (chestConfig != null && prefab != null){
				BoostPurchaseDialog dialog = RootUI.AddDialogPrefab<BoostPurchaseDialog>(prefab.gameObject);
				dialog.Setup(chestConfig);
				return dialog;
			}
		} else {
			ShopChestItem template = BoostPurchaseDialog.GetBoostPurchaseChest();
			if (template != null && prefab != null){
				BoostPurchaseDialog dialog = RootUI.AddDialogPrefab<BoostPurchaseDialog>(prefab.gameObject);
				dialog.Setup(template);
				return dialog;
			}
		}
		return null;
	}
	
	/// <summary>
	/// The static chest takes its cost type straight from item.cost and sets up no countdown.
	/// </summary>
	void Setup(ShopChestItem item){
		this.chestItem = item;
		this.itemPortrait.SetTemplate(item);
		this.balanceAmount.SetType(item.cost.type);
		int balance = Session.Instance.Profile.Resources.Get(item.cost.type);
		this.balanceAmount.SetAmount(balance);
		Current = this;
	}
	
	void Setup(com.torvinex.wolf.liveconfig.ShopChestConfig config){
		this.chestConfig = config;
		this.itemPortrait.SetTemplate(this.chestConfig);
		var cost = ResourceDropEventUtils.GetLiveChestCost(this.chestConfig);
		this.balanceAmount.SetType(cost.type);
		int balance = Session.Instance.Profile.Resources.Get(cost.type);
		this.balanceAmount.SetAmount(balance);
		
		if (countdownClock != null) {
			if (!config.permanent) {
				countdownClock.gameObject.SetActive(true);
				// The handler is subscribed before SetTargetTime. It is also called directly when
				// SetTargetTime reports that the end time has already passed, so the button is
				// disabled at once.
				countdownClock.OnFinished += OnCountdownDone;
				bool hasFinished = countdownClock.SetTargetTime(DateUtils.UnixTimeStampToDateTime((long)config.endTime));
				if (hasFinished) {
					OnCountdownDone();
				}
			} else {
				countdownClock.gameObject.SetActive(false);
			}
		}
		
		Current = this;
	}
	
	/// <summary>
	/// Disables the purchase button once the live chest's end time is reached.
	/// </summary>
	void OnCountdownDone() {
		if (disableButton != null) {
			disableButton.Disable();
		}
	}
	
	void OnDestroy(){
		if (Current == this){
			Current = null;
		}
	}
	
	public void OnClick(){
		if (Config.Shared.feature.liveConfigChestsEnabled.Resolve(false)){
			ShopCategoryDialogItem.HandlePurchase(null, chestConfig);
		} else {
			ShopCategoryDialogItem.HandlePurchase(null, this.chestItem);
		}
	}
	
	public override void CloseFromBackground (){
		// don't forcibly close if clicked in the background.
	}
}
