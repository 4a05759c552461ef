/*
 * Fills one battle log row from a battle result, first deciding whether the player was the
 * attacker and using that for the opponent name, the outcome and each child info part.
 */
using UnityEngine;
using com.torvinex.wolf.model;

/// <summary>One battle in a battle log: opponent, result and time.</summary>
public class BattleLogItem : MonoBehaviour
{
	public UILabel NameLabel;
	public UILabel ResultLabel;
	public UILabel TimeLabel;

	public BattleResultTO Result { get; private set; }

	public void Populate(BattleResultTO result)
	{
		Result = result;
		bool mineAttack = Session.Instance.Profile.Clide == result.attackerClide;
		PopulateUtil.Populate(NameLabel, mineAttack ? result.defenderName : result.attackerName);
		// Equal flags mean the player's side won: attacking with attackerWon true, or defending
		// with it false.
		bool won = mineAttack == result.attackerWon;
		PopulateUtil.Populate(ResultLabel, won ? Lang.Tran("battle-victory", "Victory") : Lang.Tran("battle-defeat", "Defeat"));
		PopulateUtil.Populate(TimeLabel, DateUtils.UnixTimeStampToDateTime((long)result.timestamp).ToString("g"));
		foreach (BaseBattleLogInfo info in GetComponentsInChildren<BaseBattleLogInfo>(true))
		{
			info.Populate(result, mineAttack);
		}
	}
}
