using System.Collections.Generic;
using com.torvinex.wolf.config;

/// <summary>Tooltip describing a spell, a titan's battle troop stats or a mana change.</summary>
public class SpellTooltipAnchor : TooltipAnchor
{
	public Spell Spell { get; private set; }

	public void SetSpell(Spell spell)
	{
		Spell = spell;
		SetTexts(Lang.Tran(spell.Template.name), Lang.Tran(spell.Template.detailText), null);
	}

	/// <summary>The troop the spell summons, or null; withLevel also requires the summon to have a level.</summary>
	public TroopTemplate GetSpellSummon(bool withLevel)
	{
		if (Spell == null)
		{
			return null;
		}
		foreach (AbilityTemplate ability in Spell.GetAbilities())
		{
			if (ability != null && ability.spawnTroops != null && ability.spawnTroops.Length > 0)
			{
				TroopTemplate troop = ability.spawnTroops[0];
				if (!withLevel || troop.level > 0)
				{
					return troop;
				}
			}
		}
		return null;
	}

	public void SetStats(TroopTemplate troop, List<EntityStat> stats)
	{
		var lines = new List<string>();
		foreach (EntityStat stat in stats)
		{
			lines.Add(Lang.Tran(stat.name) + ": " + (string.IsNullOrEmpty(stat.textValue) ? stat.value.ToString() : stat.textValue));
		}
		SetTexts(Lang.Tran(troop.name), string.Join("\n", lines.ToArray()), null);
	}

	public void SetManaChange(int previousMana, int nextMana)
	{
		SetTexts(Lang.Tran("mana", "Mana"), previousMana + " -> " + nextMana, null);
	}
}
