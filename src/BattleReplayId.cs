/// <summary>
/// Plain holder pairing an attacker Clide with a replay id and battle type.
/// </summary>
public class BattleReplayId {
	public string AttackClide;
	
	public string ReplayId;
	
	public com.torvinex.wolf.config.BattleType battleType;
	
	public BattleReplayId ()
	{
	}
}
