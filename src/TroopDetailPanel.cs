using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Troop details block: portrait, name, description and level.</summary>
public class TroopDetailPanel : MonoBehaviour
{
	public PortraitPanelSymbol Portrait;
	public UILabel NameLabel;
	public UILabel DescLabel;
	public UILabel LevelLabel;

	public TroopTemplate Template { get; private set; }

	/// <summary>Shows a troop at a level (-1: the player's own level); summoned troops come from a boost.</summary>
	public void SetTemplate(TroopTemplate troop, bool summoned, int level = -1)
	{
		Template = troop;
		if (Portrait != null)
		{
			Portrait.SetTemplate(troop, level);
		}
		PopulateUtil.Populate(NameLabel, EntityConfigUtils.GetName(troop));
		PopulateUtil.Populate(DescLabel, Lang.Tran(troop.description));
		int shown = level >= 0 ? level : troop.level;
		PopulateUtil.Populate(LevelLabel, summoned ? Lang.Tran("troop-summoned", "Summoned") : Lang.Tran("level-n", "level", shown.ToString(), "Level [level]"));
	}
}
