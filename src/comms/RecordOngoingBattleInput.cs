/*
 * Sends the player inputs recorded during an ongoing battle, together with its id and type.
 * CreateAndEnqueue stores the input sequence as given. The inputs are copied to an array only when
 * the request is built, so the sequence is read at that point rather than when the command is
 * queued.
 */
using System.Collections.Generic;
using System.Linq;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

namespace comms
{
    class RecordOngoingBattleInput : WolfServiceCommand
    {
        private string battleId;
        private IEnumerable<PlayerInputTO> playerInputs;
        private BattleType battleType;

        public static void CreateAndEnqueue(string battleId, BattleType battleType, 
            IEnumerable<PlayerInputTO> playerInputs)
        {
            RecordOngoingBattleInput cmd = new RecordOngoingBattleInput();
            cmd.battleId = battleId;
            cmd.playerInputs = playerInputs;
            cmd.battleType = battleType;
            Session.Instance.Network.Enqueue(cmd);
        }

        /// <summary>
        /// Execute this command as part of a batch of commands (or in isolation) by adding
        /// it to the given service request object.
        /// </summary>
        protected override void Execute(WolfServiceReq baseReq)
        {
            ReqRecordOngoingBattleInput req = new ReqRecordOngoingBattleInput();
            req.battleId = battleId;
            // ToArray enumerates playerInputs here, so a null sequence would throw at this point.
            ArrayUtils.AddToArray(ref req.inputs, playerInputs.ToArray());
            req.battleType = battleType;
            baseReq.recordOngoingBattleInput = req;
        }
    }
}
