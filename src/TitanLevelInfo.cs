/*
 * Fills one icon, title, description and flavour block, plus an optional tooltip, with the single
 * change a titan gains on reaching a given level. UpdateInfo tries the checks in fixed priority:
 * new or upgraded spell, mana increase, battle troop stats, then defence building effects. The
 * first that returns true wins, and if none does the block is cleared. Each successful check
 * stores an infoKey naming what was shown, read back through GetInfoKey.
 */
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

/**
 * Utility class to display various levelling rewards to the user.
 */
[System.Serializable]
public class TitanLevelInfo
{
	[SerializeField] private UISprite Icon;
	[SerializeField] private UILabel TitleText;
	[SerializeField] private UILabel DescriptionText;
	[SerializeField] private UILabel FlavorText;
	[SerializeField] private SpellTooltipAnchor ToolTip;

	private string infoKey;

	/// <summary>
	/// level is the level being reached and level - 1 the one before. ShowManaDiff indexes
	/// upgradePath.levels with both, so level must run from 1 to the last index.
	/// </summary>
	public void UpdateInfo(TitanTemplate titanTemplate, int level)
	{
		if (ShowSpellDiff(titanTemplate, level)) return;
		if (ShowManaDiff(titanTemplate, level)) return;
		if (ShowBattleTroopDiff(titanTemplate, level)) return;
		if (ShowDefenceBuildingDiff(titanTemplate, level)) return;

		ShowEmpty();
	}

	private bool ShowManaDiff(TitanTemplate titanTemplate, int nextLevel)
	{
		int prevLevel = nextLevel - 1;

		TitanUpgradePathLevel[] levels = titanTemplate.upgradePath.levels;
		// Mana at a level is startingMana plus that level's extraMana. For example, a start of 10
		// with extras 2 and 5 gives 12 then 15, which is shown; an equal or lower value is not.
		int prevMana = titanTemplate.startingMana + levels[prevLevel].extraMana;
		int nextMana = titanTemplate.startingMana + levels[nextLevel].extraMana;

		if (nextMana > prevMana)
		{
			infoKey = "mana";
			ResourceLoader.Instance.LoadInto(Icon, Config.Shared.uiConfig.titanManaSprite);
			PopulateUtil.Populate(TitleText, Lang.Tran("manaIncreaseTooltip"));
			PopulateUtil.Populate(DescriptionText, Lang.Tran("manaIncreaseDetail", new Dictionary<string, string>
			                                                 {
				{"prev", prevMana.ToString()},
				{"new", nextMana.ToString()},
			}));
			PopulateUtil.Populate(FlavorText, string.Empty);

			if (ToolTip != null)
			{
				ToolTip.SetManaChange(prevMana, nextMana);
			}
			return true;
		}
		return false;
	}

	private bool ShowSpellDiff(TitanTemplate titanTemplate, int nextLevel)
	{
		int prevLevel = nextLevel - 1;
		Rarity rarity = TitanUtils.GetRarity(titanTemplate);
		List<Spell> prevSpells = TitanUtils.GetSpells(titanTemplate, prevLevel, rarity, false);
		List<Spell> nextSpells = TitanUtils.GetSpells(titanTemplate, nextLevel, rarity, false);

		// A spell counts as changed when no spell with its template id existed at the previous
		// level, or when its Level rose.
		List<Spell> diffSpells = new List<Spell>();
		foreach (Spell nextSpell in nextSpells)
		{
			Spell prevSpell = prevSpells.Find(s => s.Template.id == nextSpell.Template.id);
			if (prevSpell == null || nextSpell.Level > prevSpell.Level)
			{
				diffSpells.Add(nextSpell);
			}
		}

		if (diffSpells.Count > 0)
		{
			// Only the first changed spell is shown, even if several changed.
			Spell spell = diffSpells[0];
			infoKey = "spell_" + spell.Template.id;

			ResourceLoader.Instance.LoadInto(Icon, spell.Template.uiImage);
			PopulateUtil.Populate(TitleText, Lang.Tran(spell.Template.name));
			PopulateUtil.Populate(DescriptionText, SpellUtils.GetDetailTextForSpell(spell));
			PopulateUtil.Populate(FlavorText, Lang.Tran(spell.Template.flavourText));

			if (ToolTip != null)
			{
				ToolTip.SetSpell(spell);
			}
			return true;
		}
		return false;
	}

	private bool ShowBattleTroopDiff(TitanTemplate titanTemplate, int nextLevel)
	{
		if (titanTemplate.battleTroop == null)
			return false;
		
		TitanUpgradePathLevel upgradeLevel = TitanUtils.GetUpgradePathLevel(titanTemplate, nextLevel);
		// No upgrade entry for the level, or one without troop effects, means there is nothing to
		// show here.
		if (upgradeLevel == null || upgradeLevel.battleTroopEffects.Length == 0)
		{
			return false;
		}
		
		List<EntityStat> stats = TitanUtils.GetBattleTroopStats(titanTemplate, nextLevel);
		if (stats.Count > 0)
		{
			infoKey = "troop_" + titanTemplate.battleTroop.id;

			ResourceLoader.Instance.LoadInto(Icon, titanTemplate.battleTroop.uiImage);
			PopulateUtil.Populate(TitleText, Lang.Tran(titanTemplate.battleTroop.name));

			string desc = string.Empty;
			foreach (EntityStat stat in stats)
			{
				// Only stats flagged modifiedByEffect are listed, one "name: value" line each. If
				// none are flagged, the description is empty but the check still succeeds.
				if (stat.modifiedByEffect)
					desc += EntityStatDisplayUtils.GetLocalisedName(stat) + ": " + EntityStatDisplayUtils.GetLocalisedValue(stat) + "\n";
			}

			PopulateUtil.Populate(DescriptionText, desc);
			PopulateUtil.Populate(FlavorText, string.Empty);

			if (ToolTip != null)
			{
				ToolTip.SetStats(titanTemplate.battleTroop, stats);
			}
			return true;
		}
		return false;
	}

	private bool ShowDefenceBuildingDiff(TitanTemplate titanTemplate, int nextLevel)
	{
		DefensiveAbilityTemplate defence = titanTemplate.defensiveAbility;

		// Both the defensive ability template and its ability are required.
		if (defence == null || defence.ability == null)
			return false;

		TitanUpgradePathLevel upgradeLevel = TitanUtils.GetUpgradePathLevel(titanTemplate, nextLevel);
		if (upgradeLevel == null || upgradeLevel.defenceBuildingEffects.Length == 0)
		{
			return false;
		}

		infoKey = "defense_" + defence.id;

		string title = Lang.Tran(defence.title);
		// The detail text is built only from this level's defence building effects.
		string desc = SpellUtils.GetDetailTextForDefensiveAbility(defence, upgradeLevel.defenceBuildingEffects);

		ResourceLoader.Instance.LoadInto(Icon, defence.uiImage);
		PopulateUtil.Populate(TitleText, title);
		PopulateUtil.Populate(DescriptionText, desc);
		PopulateUtil.Populate(FlavorText, string.Empty);

		if (ToolTip != null)
		{
			ToolTip.SetTexts(title, desc, string.Empty);
		}

		return true;
	}

	private void ShowEmpty()
	{
		// Hides the icon and blanks the texts; the flavour label and tooltip are optional here.
		// infoKey becomes empty, so GetInfoKey reports nothing shown.
		Icon.gameObject.SetActive(false);
		TitleText.text = string.Empty;
		DescriptionText.text = string.Empty;
		if (FlavorText != null)
		{
			FlavorText.text = string.Empty;
		}

		if (ToolTip != null)
		{
			ToolTip.SetTexts(string.Empty, string.Empty, string.Empty);
		}
		infoKey = string.Empty;
	}

	/// <summary>
	/// Returns the key of the last shown change ("mana", "spell_", "troop_" or "defense_" plus an
	/// id), or null before any UpdateInfo.
	/// </summary>
	public string GetInfoKey()
	{
		return infoKey;
	}
}
