/*
 * Tells the server that a battle has started, sending the battle id, the battle type and the
 * replay object that CreateAndEnqueue stored before queuing the command.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

namespace comms
{
    class RecordOngoingBattleStart : WolfServiceCommand
    {
        private string battleId;
        private BattleReplayTO battleReplayTo;
        private BattleType battleType;

        public static void CreateAndEnqueue(string battleId, BattleType battleType, BattleReplayTO battleReplayTo)
        {
            RecordOngoingBattleStart cmd = new RecordOngoingBattleStart();
            cmd.battleId = battleId;
            cmd.battleType = battleType;
            cmd.battleReplayTo = battleReplayTo;
            Session.Instance.Network.Enqueue(cmd);
        }

        protected override void Execute(WolfServiceReq req)
        {
            req.recordOngoingBattleStart = new ReqRecordOngoingBattleStart { 
                battleId = battleId, 
                battleType = battleType, 
                battleReplay = battleReplayTo };
        }
    }
}
