/*
 * Shows one reward marker of a titan trial: the threshold percentage in every label, the reward
 * portrait and a tooltip. Setup leaves the marker inactive, and callers switch it with SetActive.
 */
using UnityEngine;
using com.torvinex.wolf.config;

public class TitanTrialProgressItem : MonoBehaviour 
{
	[SerializeField] private UILabel[] percentLabels;
	[SerializeField] private PortraitPanelSymbol portrait;
	[SerializeField] private GameObject inactiveNode;
	[SerializeField] private GameObject activeNode;

	[SerializeField] private CustomTextTooltipAnchor tooltip;
	[SerializeField] private UILabel tooltipTitle;

	public void Setup(TitanTrialReward reward)
	{
		// threshold is a fraction: 0.25 becomes 25, and 0.333 rounds to 33.
		int percentage = Mathf.RoundToInt(reward.threshold * 100);
		string percentString = Lang.Tran("percent", "Percent", percentage.ToString());
		foreach (UILabel label in percentLabels)
		{
			label.text = percentString;
		}

		if (portrait != null)
		{
			portrait.SetTemplate(reward.reward, 1);
		}

		if (tooltip != null && tooltipTitle != null)
		{
			// The tooltip body reuses the text already on the title label.
			tooltip.Set(Lang.Tran("percent-reward", "percent", percentage.ToString()), tooltipTitle.text);
		}

		SetActive(false);
	}

	/// <summary>
	/// The active and inactive nodes are always set to opposite states.
	/// </summary>
	public void SetActive(bool active)
	{
		GameObjectUtils.SetActiveIfExists(activeNode, active);
		GameObjectUtils.SetActiveIfExists(inactiveNode, !active);
	}
}
