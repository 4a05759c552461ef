/// <summary>
/// Session of a battle against another player.
/// </summary>
public class PVPBattleWorldSession : BattleWorldSession
{
}
