/*
 * Finds a PvP opponent and starts the battle by overriding hooks of the AttackPlayerCommand base,
 * started through its GetAndFightCoroutine. Execute sends the current battle streak as the battle
 * stage, and GetPlayerToAttack pulls the opponent out of the response. PrepareWorldSetup turns on
 * stage advance and rewards, records a start stat and pays. OnFailed shows a no-opponent dialog,
 * and the battle costs a battle stone. RestorePreviousFindPlayerToAttack rebuilds a battle world
 * from a saved replay, replaying the recorded inputs when there are any.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using com.torvinex.wolf.config;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;

using UnityEngine;


namespace comms
{
    internal class FindPlayerToAttackPvPCommand : AttackPlayerCommand
    {
        // attempts to find a player to attack for pvp.
        public static Coroutine StartCoroutine()
        {
			FindPlayerToAttackPvPCommand cmd = new FindPlayerToAttackPvPCommand();
			Session s = Session.Instance;
            return s.StartCoroutine(cmd.GetAndFightCoroutine());
        }

        #region WolfServiceCommand

        protected override void Execute(WolfServiceReq req)
        {
            req.findPlayerToAttack = new ReqFindPlayerToAttack()
            {
                // Add the battle stage
                battleStage = Session.Instance.Profile.Records.BattleStreak
            };
        }

        /// <summary>
        /// The stat is recorded and the rewards are populated before PayForBattle is called.
        /// </summary>
        protected override void PrepareWorldSetup(PVPWorldSetup setup)
        {
            setup.AdvancePvpBattleStage = true;
            setup.PopulatePvPBattleRewards();

            Session.Instance.Profile.Stats.AddStat("pvp-start", 1);

            setup.PayForBattle();
        }

        protected override PlayerToAttackTO GetPlayerToAttack(WolfServiceResult result)
        {
            var resp = result.Response;
            return resp != null && resp.findPlayerToAttack != null ? resp.findPlayerToAttack.playerToAttack : null;
        }

        protected override void OnFailed(WolfServiceResult result)
        {
            BasicDialog.DialogData noPlayerData = new BasicDialog.DialogData("title-headline-2")
            {
                Title = Lang.Tran("findplayer-noplayer-title", "Multiplayer"),
                Headline = Lang.Tran("findplayer-noplayer-headline", "Sorry!"),
                Body = Lang.Tran("findplayer-noplayer", "Sorry there is no one to attack.")
            };

            BasicDialog.Show(noPlayerData);
        }

        protected override bool CostsBattleStone()
        {
            return true;
        }

        #endregion

        #region Internal

        /// <summary>
        /// Restored battles skip the intro and scouting before payment. Stage advance and rewards
        /// are set only for the BTPvP type, so other battle types are restored without them.
        /// </summary>
        public static TileWorld RestorePreviousFindPlayerToAttack(PlayerToAttackTO replay)
        {
            PVPWorldSetup setup = PVPWorldSetup.Create(replay);
            setup.IsRestoredBattle = true;
            setup.BattleIntro = false;
            setup.ScoutBeforePayForBattle = false;

            if (setup.GetBattleType() == BattleType.BTPvP)
            {
                setup.AdvancePvpBattleStage = true;
                setup.PopulatePvPBattleRewards();
            }

            TileWorld result;
            // With at least one recorded input, the world is fast-forwarded by replaying those
            // inputs; otherwise a fresh world is created and only a RESUMED log entry is written.
            if (replay.progress != null && replay.progress.inputs != null && replay.progress.inputs.Any())
            {
                setup.GetSquadsFromUser = false;

                result = new TileWorld(setup);
                result.BattleDirector.IsRestoring = true; // required because we need old behaviour on the world
                ReplayInputProvider inputProvider = new ReplayInputProvider();
                inputProvider.PopulateFromTO(replay.progress.inputs);
                result.AddWithoutHelpers(inputProvider);

                // we need to start the battle at the time of the last ticks, so the walls are still healthy. start 10 ticks before the earliest
                IEnumerable<uint> ticks = replay.progress.inputs.Select(i => i.tickNumber);
                // Starts 10 ticks before the earliest input tick, clamped at 0 so the unsigned
                // subtraction cannot wrap: an earliest tick of 4 gives max(10,4)-10 = 0, and an
                // earliest tick of 50 gives 40.
                result.TickNumber = Math.Max(10u, ticks.Min()) - 10u;
                uint tickEnd = ticks.Max();
                result.WorldSession.RecordInteractionLog("RESUMED {0}-{1}", result.TickNumber, tickEnd);
                result.Paused = false;

                // Ticks with a fixed step of 0.06666667 until the tick of the last recorded input
                // has been processed, inclusive, or the world pauses itself.
                while (result.TickNumber <= tickEnd && !result.Paused)
                {
                    result.Tick(0.06666667f);
                }
                // Restoring mode is cleared only after the catch-up loop, so later ticks run with
                // normal behaviour.
                result.BattleDirector.IsRestoring = false;
            }
            else
            {
                result = new TileWorld(setup);
                result.WorldSession.RecordInteractionLog("RESUMED");
            }
            return result;
        }

        #endregion
    }
}
