using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using comms;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// Boot scene: loads expansion content, initialises the app, then shows any queued error or starts
/// login.
/// </summary>
public class Main : MonoBehaviour
{
	public UnityEngine.Object[] PreObbAssets;
	//This array makes sure that the build process does not strip these C# classes (a bug in Unity results in compiler stripping required classes sometimes)
	//Do not strip this array, it is required to prevent a build bug where the new Unity ScriptAssembly build method leave out a couple of C# class
	public static Type[] ForceImportClasses = new Type[] { typeof(Avatar),
		typeof(AnimationInfo),
		typeof(GZipInputStream), 
		typeof(GZipOutputStream),
		typeof(SslProtocols), 
		typeof(X509Certificate), 
		typeof(X509Chain) };

	private static bool triedLogInBefore;
	private float obbProgress;
	private string obbError;

	IEnumerator Start ()
	{
		LoadTimeTracker.StartDebugRecord("MainStart", true); 

        //Set Unity auto rotation settings
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.orientation = ScreenOrientation.AutoRotation;

		if (Session.HasInstance)
		{
			// Any previous session is destroyed first, since this scene also runs again on
			// restart.
			Session.Instance.Destroy();     //Destroy any session - Calls shutdown which releases the singleton
		}

		RootUI.RemoveElements();


		yield return StartCoroutine(ObbLoader.Load((float progress) =>
			{
				obbProgress = progress;
			},(string error)=> {
				obbError = error; 
			}));

		// On an expansion load error, report it, wait 15 seconds, then reload this scene to try
		// again.
		if (!String.IsNullOrEmpty(obbError)) {
			LogstashLogger.Instance.SendMessageWithJBLog ("Failed to load OBB: " + obbError, null);
			yield return new WaitForSeconds (15);
			Application.LoadLevel ("Main");
			yield break;
		}
		
		App.EnsureInit();            //Static in-game data
		
		Transition.ReleaseAllLocks();
		RootUI.Instance.TouchControlsEnabled = true;

		//Check if we have a deferred error from a crash (or something failed during preload)
		ErrorIncident queuedError = App.Instance.Errors.Pop();
		// A queued error from a crash or failed preload takes the place of login.
		if (queuedError != null)
		{
			//Attempt to recover. If you can't recover you will crash again :/
			if (Config.Shared == null || Config.Shared.globals == null)
			{
				ErrorIncident incident = new ErrorIncident(12, "Something went wrong...\nPlease contact support if you continue to have this issue.", null);
				incident.FriendlyButtonText = "Retry";
				incident.ReleatedToAppIntegrity = true;
				queuedError = incident;
			}
		}

		if (queuedError != null)
		{
			Transition.ReleaseAllLocks();
			queuedError.Show();
		}
		else
		{
			Login();
		}

		LoadTimeTracker.EndDebugRecord("MainStart");

		yield return null;
	}

	private void Login()
	{
		// Dev login comes first, then mocked comms, then the one-time email prompt, then online
		// play.
		if (DeviceSettings.DevLogin)
		{
			DevLoginDialog.Show();
		}
		else if (DeviceSettings.MockedComms)
		{
			Session.Instance.StartPlayingMocked();
		}
		else if (GameFeatures.Instance.Features_AskEmailAccess && !EmailAccessDialog.EnteredBefore)
		{
			EmailAccessDialog.Show(() =>
			{
				App.Instance.Restart();
			});
		}
		else
		{
			// triedLogInBefore is static, so the last argument is true only on the first attempt
			// in this process.
			Session.Instance.StartPlayingOnline(EnvironmentPrefs.environment, 0, !triedLogInBefore);
		}

		triedLogInBefore = true;
	}

	private void OnGUI()
	{
		// The label is drawn only while progress is strictly between 0 and 1.
		if (obbProgress > 0f && obbProgress < 1f)
		{
			GUIStyle debugLabel = new GUIStyle(GUI.skin.label);
			debugLabel.fontSize = 26;
			if (string.IsNullOrEmpty(obbError)){
				GUILayout.Label(string.Format("Downloading missing content.. {0}%", StringUtils.Percent(obbProgress, "###")), debugLabel, GUILayout.MinWidth(10000));
			} else {
				GUILayout.Label(obbError);
			}
		}

	}
}
