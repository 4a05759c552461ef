using com.torvinex.wolf.liveconfig;
using UnityEngine;

/// <summary>Battle result page for a resource-drop event: the event's resource the battle brought in.</summary>
public class ResourceDropBattleResultPage : BattleResultScreenPage
{
	public UILabel TitleLabel;
	public UILabel DescLabel;
	public ResourceAmountSymbol Amount;

	public void Setup(PointsEvent pointsEvent, int amount)
	{
		PopulateUtil.Populate(TitleLabel, Lang.Tran(pointsEvent.eventName));
		PopulateUtil.Populate(DescLabel, Lang.Tran("battle-result-event-drop", "amount", StringUtils.AddCommasToNumber(amount), "You found [amount] for the event!"));
		if (Amount != null)
		{
			Amount.Set(pointsEvent.resourceType, amount, true);
		}
	}
}
