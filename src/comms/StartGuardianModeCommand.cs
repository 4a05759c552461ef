/*
 * Enrols the player in guardian mode. StartCoroutine returns null without contacting the server
 * when the feature is disabled or the player is already enrolled. Otherwise it runs a coroutine
 * that shows a quick-load transition and executes the command directly rather than through the
 * network queue. It marks guardian mode active only if a response came back, and then releases the
 * transition.
 */
using System.Collections;
using com.torvinex.wolf.commands;
using UnityEngine;

using Logger = SAUnity.Logger;

namespace comms
{
	public class StartGuardianModeCommand : WolfServiceCommand
	{
		public StartGuardianModeCommand() : base()
		{
		}


		public static Coroutine StartCoroutine()
		{
		    if( !UserGuardianMode.Enabled )
		    {
		        Logger.Warn("StartGuardianModeCommand NOT ENABLED");
		        return null;
		    }
		    
		    if( UserProfile.Current.GuardianMode.IsEnrolled )
		    {
		        return null;
			}
		    
			StartGuardianModeCommand command = new StartGuardianModeCommand();

			return Session.Instance.StartCoroutine(command.Coroutine());
		}

		protected override void Execute(WolfServiceReq req)
		{
		    req.startGuardianMode = new ReqStartGuardianMode();
		}
		
	    private IEnumerator Coroutine()
	    {
	        Transition.Lock transition = Transition.Show(TransitionType.QuickLoad);

	        WolfServiceResult result = new WolfServiceResult();
	        yield return Session.Instance.StartCoroutine(Execute(result));

            if (result.Response != null)
            {
                Session.Instance.Profile.GuardianMode.SetActive(true);
            }
            
            // Released in both outcomes, so the transition lock is not left held after a request
            // with no response.
            transition.Release();
		}

	}
}
