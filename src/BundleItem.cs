/*
 * Fills one bundle reward cell with a portrait of the reward and a quantity label. Setup uses the
 * normal portrait. SetupLarge switches to the large portrait for premium currency when that
 * portrait is assigned, and otherwise falls back to the normal one. Every path that draws a
 * portrait ends in PopulateQuantity.
 */
using UnityEngine;
using com.torvinex.wolf.config;
using System.Collections.Generic;
using com.torvinex.support;

public class BundleItem : MonoBehaviour {

	[SerializeField]
	private PortraitPanelSymbol Portrait;

	[SerializeField]
	private UILabel XQuantity;

	[SerializeField]
	private PortraitPanelSymbol LargePortrait;

	/// <summary>
	/// Does nothing, not even the quantity label, when Portrait is not assigned.
	/// </summary>
	public void Setup(InAppPurchaseBundleItem item,int quantity)
	{
		if(Portrait != null)
		{
			Portrait.SetTemplate (item.reward, quantity);
			PopulateQuantity (item.reward, quantity);
		}

	}

	public void SetupLarge(InAppPurchaseBundleItem item,int quantity)
	{
		CurrencyReward cr;
		// Only a CurrencyReward whose resource type is Premium takes the large branch; if both
		// portraits are unassigned, neither branch runs.
		if((item.reward as CurrencyReward) != null && (cr = (item.reward as CurrencyReward)).resource.type == ResourceType.Premium && LargePortrait != null)
		{
			GameObjectUtils.SetActiveIfExists( LargePortrait, true);
			GameObjectUtils.SetActiveIfExists(Portrait, false);
			LargePortrait.SetTemplate (item.reward, quantity);
			PopulateQuantity (item.reward, quantity);
		}
		else if(Portrait != null)
		{
			GameObjectUtils.SetActiveIfExists( LargePortrait, false);
			GameObjectUtils.SetActiveIfExists(Portrait, true);
			Portrait.SetTemplate (item.reward, quantity);
			PopulateQuantity (item.reward, quantity);
		}
	}

	private void PopulateQuantity(BaseReward reward,int quantity)
	{
		var chest = reward as ChestReward;
		if (chest != null)
		{
			// A chest counts its contents, so 3 bundle copies of a chest holding 2 show as 6.
			quantity *= chest.quantity;
		}
		var quantityStr = Lang.Tran("multiple-items", new Dictionary<string, string>()
			{ { "quantity", StringUtils.AddCommasToNumber(quantity) } }, "[quantity]x");
		// A total of exactly 1 passes null instead of the formatted "1x" text.
		PopulateUtil.Activate (XQuantity, (quantity == 1) ? null : quantityStr);

	}
}
