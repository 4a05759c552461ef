/*
 * Fetches a stored battle replay from the server and opens it as a world scene. StartCoroutine
 * plays any replay by id. StartUserBeingAttacked plays the player's last defence and supplies a
 * finish action that heads home. Both run GetAndReplayCoroutine on the session. It holds a
 * transition while the request runs, checks that the replay is complete and matches the current
 * battle config and engine versions, and then goes to a ReplayWorldSetup. If the request is
 * offline or a check fails, a defence replay just runs its finish action, while other replays show
 * the offline prompt or a dialog.
 */
using System.Collections;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.logger;
using com.torvinex.wolf.model;
using UnityEngine;

namespace comms
{
    public class ReplayAttackCommand : WolfServiceCommand
    {
        private BattleReplayId replayId;
        private System.Action onFinishedReplay;
        private bool isUserBeingAttackedReplay;

        public static Coroutine StartUserBeingAttacked(BattleResultTO lastDefence)
        {
            //HACK - This action is called when user is finished viewing the replay
            //of the last defence recieved straight away.  Another option is to cache 
            //replay and attack away
            System.Action onSelfDefenceClose =
                () =>
                    {
                        // Buildings are told about the attack only when a primary tile world
                        // exists.
                        if (TileWorld.Primary != null)
                        {
                            TileWorld.Primary.NotifyBuildingsOfLastAttack(lastDefence.replay);    
                        }
                        
                        //This on finished action attempts to redirect user 
                        //to their home world. Normally Transition and model classes
                        //are not hooked up to the view - however this app the exception
                        //for this case
                        Session.Instance.Scenes.GoToHomeWorld(()=> 
                        {
                            // The session may be gone by the time the home world loads, so it is
                            // checked again. The configured rebuilding actions are queued at low
                            // priority only when they are set.
                            if(Session.Exists && Config.Shared.globals.baseRebuildingActions != null)
                            {
                                Session.Instance.Queues.QueueNonBattle(()=>
                                {
                                    Session.Instance.Actions.Run(Config.Shared.globals.baseRebuildingActions);
                                }, false, SessionCallbackQueues.PRIORITY_LOW);  
                            }    
                        });

                    };
            ReplayAttackCommand command =
                new ReplayAttackCommand
                    {
                        replayId =
                            new BattleReplayId()
                                {
                                    AttackClide = lastDefence.attackerClide,
                                    ReplayId = lastDefence.battleId,
                                    battleType = lastDefence.type
                                },
                        onFinishedReplay = onSelfDefenceClose,
                        isUserBeingAttackedReplay = true
                    };
            // The coroutine runs on the session object and is returned so that callers can yield
            // on it.
            return Session.Instance.StartCoroutine(command.GetAndReplayCoroutine());
        }

        public static Coroutine StartCoroutine(BattleReplayId replayId, System.Action onFinishedReplay = null)
        {
            // onFinishedReplay may be null here; every place that calls it checks for null first.
            ReplayAttackCommand command = new ReplayAttackCommand {replayId = replayId, onFinishedReplay = onFinishedReplay};
            return Session.Instance.StartCoroutine(command.GetAndReplayCoroutine());
        }

        protected override void Execute(WolfServiceReq req)
        {
            req.replay = new ReqReplay
            {
                attackClide = this.replayId.AttackClide,
                replayId = this.replayId.ReplayId,
                battleType = this.replayId.battleType,
            };
        }

        private IEnumerator GetAndReplayCoroutine()
        {
            // The lock is held for the whole fetch and is released only at the end of this
            // coroutine, whatever the outcome.
            Transition.Lock transition = Transition.Show(TransitionType.Default);

            WolfServiceResult result = new WolfServiceResult();
            // The request runs as its own coroutine on the session, and this loop checks
            // result.Finished once per frame.
            Session.Instance.StartCoroutine(Execute(result));
            while (!result.Finished || Transition.State == TranstionState.FadingIn)
            {
                yield return null;
            }

            // An offline result is handled before the response is read.
            if (result.Offline)
            {
                if (isUserBeingAttackedReplay)
                {
                    if(onFinishedReplay != null) onFinishedReplay();
                }
                else
                {
                    OfflineUtils.ShowOfflineDialog();    
                }
            }
            else
            {
                RespReplay replay = result.Response != null ? result.Response.replay : null;
                // The replay world needs the battle result, the village layout and the recorded
                // replay. If any of them is missing, the fetch is treated as failed.
                if (replay != null && replay.battleResult != null && replay.villageLayout != null &&
                    replay.battleResult.replay != null)
                {
                    // A replay recorded under a different battle config version is not played.
                    if (replay.battleResult.replay.configVersion != Config.WorldConfig.battleConfigVersion)
                    {
                        Logger.Info("Replay: config version mismatch " + replay.battleResult.replay.configVersion +
                                    " vs " + Config.WorldConfig.battleConfigVersion);

                        if (isUserBeingAttackedReplay)
                        {
                            if (onFinishedReplay != null) onFinishedReplay();
                        }
                        else
                        {
                            BasicDialog.Show(new BasicDialog.DialogData("title-headline-2")
                            {
                                Title = Lang.Tran("replayattack-fail-cms-title", "Replay"),
                                Headline = Lang.Tran("replayattack-fail-cms-headline", "Sorry!"),
                                Body = Lang.Tran("replayattack-fail-cms", "Replay is no longer available.")
                            });  
                        }
                        
                    }
                    else if (replay.battleResult.replay.engineVersion != 12)
                    {
                        // A replay whose engine version differs from 12 is rejected in the same
                        // way.
                        Logger.Info("Replay: config version mismatch " + replay.battleResult.replay.engineVersion +
                                    " vs " + 12);
                        if (isUserBeingAttackedReplay)
                        {
                            if (onFinishedReplay != null) onFinishedReplay();
                        }
                        else
                        {
                            BasicDialog.Show(new BasicDialog.DialogData("title-headline-2")
                            {
                                Title = Lang.Tran("replayattack-fail-engine-title", "Replay"),
                                Headline = Lang.Tran("replayattack-fail-engine-headline", "Sorry!"),
                                Body = Lang.Tran("replayattack-fail-engine", "Replay is no longer available.")
                            });    
                        }
                    }
                    else
                    {
                        if (replay.titanLevels != null)
                        {
                            Logger.InfoCh("tileworld", "replay.titanLevels = " + replay.titanLevels.levels.Length);
                        }
                        else
                        {
                            Logger.InfoCh("tileworld", "replay.titanLevels = NULL - PROBLEM HERE");
                        }
                        
                        // The ended and cancelled overrides both use the same finish action, so a
                        // defence replay runs it whichever way it stops.
                        ReplayWorldSetup setup = new ReplayWorldSetup(replay.villageLayout, replay.battleResult);
                        setup.ReplayId = this.replayId;
                        setup.SetOverrideDefenderTitanLevels(replay.titanLevels);
                        setup.EndedReplayOverride = this.onFinishedReplay;
                        setup.CancelledReplayOverride = this.onFinishedReplay;

                        setup.IsUserAttackedReplay = isUserBeingAttackedReplay;   
                        Session.Instance.Scenes.GoToWorld(setup);
                    }
                }
                else
                {
                    if (isUserBeingAttackedReplay)
                    {
                        if(onFinishedReplay != null) onFinishedReplay();
                    }
                    else
                    {
                        BasicDialog.Show(new BasicDialog.DialogData("title-headline-1")
                        {
                            Title = Lang.Tran("replayattack-fail-title", "Replay"),
                            Headline = Lang.Tran("replayattack-fail-headline", "Sorry!"),
                            Body = Lang.Tran("replayattack-fail", "Sorry, there was a problem getting the replay")
                        });    
                    }
                }
            }

            // Waits one more frame after choosing the scene or dialog before releasing the
            // transition.
            yield return null;
            transition.Release();
        }
    }
}
