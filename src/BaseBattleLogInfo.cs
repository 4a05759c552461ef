using UnityEngine;
using com.torvinex.wolf.model;

/// <summary>A part of a battle log entry that shows some detail of the battle; BattleLogItem fills every part it has.</summary>
public abstract class BaseBattleLogInfo : MonoBehaviour
{
	/// <summary>Fills the part from the battle; isAttack is true when the player was the attacker.</summary>
	public abstract void Populate(BattleResultTO result, bool isAttack);
}
