using System;
using System.Collections;
using System.IO;
using UnityEngine;

public static class ObbLoader
{
	public static IEnumerator Load(Action<float> onProgress, Action<string> onError)
	{

		// A true result ends the coroutine at once, with no download and no restart.
		if (CheckForObbOnStart())
		{
			yield break;
		}


        string mainPath = string.Empty;

		WWW www = null;
		try{
			www = new WWW(mainPath);
		}catch(Exception e){
			if(onError != null){
				onError(e.Message);
			}else{
				Debug.LogError(e.Message);
			}
			// Ends early when WWW cannot be created, so no restart happens.
			yield break;
		}
	

		while (www == null || !www.isDone)
		{
			yield return new WaitForSeconds(0.2f);
			if(www != null){
				onProgress(www.progress);
			}
		}

		if (www.error != null) {
			Debug.Log ("www load obb error: " + www.error);
			if(onError != null){
				onError(www.error);
			}else{
				Debug.LogError(www.error);
			}
		} else {

			// The expansion directory is created before the file is written into it.
			Directory.CreateDirectory (GooglePlayDownloader.GetExpansionFilePath ());

			byte[] bytes = www.bytes;

			if (bytes != null)
				File.WriteAllBytes (GooglePlayDownloader.GetPathForSavingOBB (), bytes);
			else
				Debug.Log ("load obb: Bytes were null");
		}
		// The restart comes after a short delay, and the coroutine then waits so the caller does
		// not go on before the app restarts.
		yield return new WaitForSeconds(1f);
		RestartGameAfterOBBDownload();
		yield return new WaitForSeconds(3f);
	}

	static void RestartGameAfterOBBDownload()
	{
		using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{	
			var activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			var intent = new AndroidJavaObject("android.content.Intent", activity, new AndroidJavaClass("com.torvinex.unity3d.obb_downloader.ObbDownloaderGameRestarterActivity"));
			int flagClearTop = 0x00010000;
			intent.Call<AndroidJavaObject>("addFlags", flagClearTop);

			activity.Call("startActivity", intent);

			// Any Java exception raised by the calls above is printed and cleared, so it does not
			// carry into later JNI calls.
			if(AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
			{
				AndroidJNI.ExceptionDescribe();
				AndroidJNI.ExceptionClear();
			}
		}
	}

	static bool CheckForObbOnStart()
	{

#pragma warning disable CS0162
		// When this passes, the method returns true before any path lookup.
		if (String.IsNullOrEmpty(""))
#pragma warning restore CS0162
        {
            //No obb file
            return true;
        }

        Debug.Log("Start Preloading Obb");
        
        String expPath = GooglePlayDownloader.GetExpansionFilePath();
        Debug.Log(String.Format("Exp path: {0}", expPath));
        String mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
        Debug.Log(String.Format("Main path: {0}", mainPath));
        

		// A found main expansion path means nothing has to be downloaded.
		if (mainPath != null)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
