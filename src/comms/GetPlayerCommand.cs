/*
 * Loads another player's profile and city from the server and moves the user into a visit of that
 * city. StartVisitCoroutine fills in the command and runs GetAndVisitCoroutine on the session.
 * That coroutine starts the request, covers the screen with a transition, waits for the result,
 * and then builds a VisitWorldSetup from the response. Contest ids are sent only when they are
 * non-empty. A non-empty contest node id also turns off the upgrading state in the visited world.
 */
using System;
using UnityEngine;
using System.Collections;
using com.torvinex.wolf.commands;
using comms;

using Debug = UnityEngine.Debug;

namespace comms
{
    public class GetPlayerCommand : WolfServiceCommand
    {
        public string clide;
        public string contestNodeId;
        public string contestId; 
        /// <summary>
        /// Run when the visit is exited; when the caller passes none, StartVisitCoroutine uses the
        /// action that returns to the current scene.
        /// </summary>
        private Action ExitOverride;

        public GetPlayerCommand()
        {
        }
        
        protected override void Execute(WolfServiceReq req)
        {
            req.visitPlayer = new ReqVisitPlayer() { clide = clide };
            
            // Null or empty contest ids are not assigned on the request at all.
            if (!string.IsNullOrEmpty(contestNodeId))
            {
                req.visitPlayer.contestNodeId = contestNodeId;
            }
            if (!string.IsNullOrEmpty(contestId))
            {
                req.visitPlayer.contestId = contestId;
            }
        }
        
        public static Coroutine StartVisitCoroutine(string clide, System.Action exitOverride = null, string contestNodeId = null, string contestId = null)
        {
            var command = new GetPlayerCommand(){ clide = clide, ExitOverride = (exitOverride != null) ? exitOverride : Session.Instance.Scenes.GetReturnToCurrentSceneAction(), contestNodeId = contestNodeId,  contestId = contestId};
            return Session.Instance.StartCoroutine(command.GetAndVisitCoroutine());
        }

        protected IEnumerator GetAndVisitCoroutine()
        {
            WolfServiceResult result = new WolfServiceResult();
            // The request runs as its own coroutine; the loop below only polls result.Finished
            // once per frame.
            Session.Instance.StartCoroutine(Execute(result));

            Transition.Lock transition = Transition.Show(TransitionType.Default);

            // WAIT until comms are finished
            while (!result.Finished)
            {
                yield return null;
            }
            // The response can be null, for example when offline, so visitPlayer is read only when
            // a response exists.
            RespVisitPlayer resp = result.Response != null ? result.Response.visitPlayer : null;

            if (result.Offline)
            {
                //-- build a copy of the player's city anyway if we're testing without comms
                if (DeviceSettings.MockedComms)
                {
                    var profile = UserProfile.Current;
                    // Offline testing visits a copy of the user's own layout and profile, so the
                    // visit flow can be tried without a server.
                    VisitWorldSetup visitSetup = new VisitWorldSetup(profile.World.Setup.Layout, profile);
                    visitSetup.ExitOverride = ExitOverride;
                    visitSetup.CanHaveUpgradingState = string.IsNullOrEmpty(contestNodeId);
                    Session.Instance.Scenes.GoToWorld(visitSetup);    
                }
                //-- otherwise player remains in current world
                else
                {
                    OfflineUtils.ShowOfflineDialog();
                }
            }
            else if (resp != null && resp.player != null)
            {
                // An online response that lacks a player causes no scene change; the transition is
                // still released below.
                PlayerProfile profile = new PlayerProfile();
                profile.PopulateFromTO(resp.player, false, true);
                VisitWorldSetup visitSetup = new VisitWorldSetup(resp.player.villageLayout, profile);
                visitSetup.ExitOverride = ExitOverride;
                visitSetup.CanHaveUpgradingState = string.IsNullOrEmpty(contestNodeId);
                Session.Instance.Scenes.GoToWorld(visitSetup);
            }
            
            // Every path reaches this point, including the offline dialog, so the transition is
            // always released after a half-second pause.
            yield return new WaitForSeconds(0.5f);
            transition.Release();
        }
    }
}
