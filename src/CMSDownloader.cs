/*
 * Downloads a compressed CMS file for a config type and version. It passes the decompressed bytes,
 * or null on a download error, to the callback.
 */
using Data.Scripts.Extensions;
using System.Collections;
using UnityEngine;
using System;
using com.torvinex.network;

public class CMSDownloader
{
	public enum eCMSType
	{
		GameConfig,
		LangConfig,
		NewsConfig,
	}

	public static IEnumerator DownloadCMS(MonoBehaviour coroutineStarter, eCMSType cmsType, string version, Action<byte[]> completeAction)
	{
		// Without a callback, nothing is downloaded.
		if (completeAction == null)
		{
			yield break;
		}

		var url = GetCMSURL(cmsType, version);

		Logger.InfoCh("config", "Getting CMS from " + url);

		yield return coroutineStarter.StartCoroutine(WWWHelper.Download(url, (www) =>
		{
			if (www == null || !string.IsNullOrEmpty(www.error))
			{
				completeAction.Invoke(null);
			}
			else
			{
				var bytes = www.bytes;
				if (bytes != null)
				{
					bytes = NetworkUtils.Decompress(bytes);
				}
				completeAction.Invoke(bytes);
			}
		}, 3));
	}

	private static string GetCMSURL(eCMSType cmsType, string version)
	{
		// "[CONFIG]" becomes the enum name, for example "GameConfig", and the escaped version plus
		// ".gz" is appended.
		return AppConfig.Selected().cmsDownloadUrl.Replace("[CONFIG]", cmsType.ToString()) + WWW.EscapeURL(version) + ".gz";
	}
}
