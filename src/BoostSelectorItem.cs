/*
 * Renders one boost row: the portrait, the owned count shown as "x" with thousands separators, and
 * the click callback. An optional marker shows the event-currency bonus the boost earns.
 * ShowSummonTroopDialog opens troop details for the boost's extra squad.
 */
using UnityEngine;
using System;
using com.torvinex.wolf.config;

public class BoostSelectorItem : MonoBehaviour {
    [SerializeField] private ButtonSymbol Button;
	[SerializeField] private UILabel countLbl;
	[SerializeField] private PortraitPanelSymbol Portrait;
	[SerializeField] private UISprite Background;
	[SerializeField] private string[] RaritySpriteNames;
	
	public GameObject BonusEventMarker;
	public UISprite BonusEventSprite;
	public UILabel BonusEventLabel;
	
	BaseBoost boost;
	
	public void Setup(OwnedBoost item, Action<BaseBoost> onBoostSelected) {
		
		if(Portrait){
			Portrait.SetTemplate(item.boost);
			// boost is stored only when Portrait is assigned; otherwise the bonus lookup receives
			// null and ShowSummonTroopDialog returns early.
			boost = item.boost;
		}
						
		PopulateUtil.Populate(countLbl, "x" + StringUtils.AddCommasToNumber(item.Count));
							
		if(Button){
			Button.ResetOnClick(sym => {
				onBoostSelected(item.boost);
			});
		}
		
		if (BonusEventMarker != null) {
			com.torvinex.wolf.liveconfig.PointsEvent pointsEvent;
			int bonusAmount;
			// pointsEvent and bonusAmount are read only when this returns true.
			bool isBonusEvent = ResourceDropEventUtils.GetBattleBoostEventResourceBoost(TileWorld.Primary, boost, out pointsEvent, out bonusAmount);
			if (isBonusEvent) {
				BonusEventMarker.gameObject.SetActive(true);
				
				if (BonusEventSprite != null) {
					// The marker icon comes from the event's custom resource visual; the sprite is
					// hidden when that visual id is unknown.
					ResourceVisual resourceVisual = Config.Shared.GetResourceVisualById(pointsEvent.customResourceVisual);
					if (resourceVisual != null) {
						ResourceLoader.Instance.LoadInto(BonusEventSprite, resourceVisual.icon);
						BonusEventSprite.gameObject.SetActive(true);
					} else {
						BonusEventSprite.gameObject.SetActive(false);
					}
				}
				
				PopulateUtil.Populate(BonusEventLabel, Lang.Tran("event-currency-bonus-amount", "amount", bonusAmount.ToString()));
			} else {
				BonusEventMarker.gameObject.SetActive(false);
			}
		}
	}
	
	public void ShowSummonTroopDialog() {
		if(boost == null) {
			return;
		}
		
		// Assumes the boost is a BattleSetupBoost; the direct cast throws InvalidCastException for
		// any other boost type.
		BattleSetupBoost bSetupBoost = (BattleSetupBoost) boost;
		
		TroopTemplate t = Config.Shared.GetTroopById(bSetupBoost.extraSquad_id);
		if(t != null) {
			Logger.Debug("Summon was: " + t.id);
			TroopDetailDialog dialog = TroopDetailDialog.Show();
			dialog.SetTemplate(t, true, null, -1);
		}
	}
}
