/*
 * Maps deep-link URIs to registered command callbacks. Process only runs when the feature flag is
 * on and a session profile exists. Outside the editor it fetches the link through FB.GetDeepLink
 * and skips empty or repeated links. ProcessUri then splits the URI into a command and query
 * parameters, and RunCmd invokes the matching callback.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using JsonFx.Json;
using UnityEngine;
using comms;
using com.torvinex.wolf.config;

public class AppDeepLinking
{
	/// <summary>
	/// Register stores keys lowercased, but RunCmd looks keys up unchanged, so only lowercase
	/// command names in a URI reach a callback.
	/// </summary>
	private Dictionary<string, Action<Dictionary<string, string>>> commands;

	/// <summary>
	/// Static, so a link is handled once across all instances until a different link arrives.
	/// </summary>
	private static string lastLink;

	public AppDeepLinking()
	{
		commands = new Dictionary<string, Action<Dictionary<string, string>>>();
		Register("contact", (param) =>
		{
			string category = null;
			if (param != null) param.TryGetValue("category", out category);
			ContactUsCommand.StartSendTask(category);
		});
		
		Register("replay", (param) =>
		{
			string attackClide, replayId, type;
			// Runs only when id, by and type are all present; otherwise the link is dropped
			// without a log.
			if (param != null && param.TryGetValue("id", out replayId) && param.TryGetValue("by", out attackClide) && param.TryGetValue("type", out type))
			{
				// Enum.Parse throws on an unknown type name, and the exception is caught and
				// logged in RunCmd.
				var battleType = (BattleType)Enum.Parse(typeof (BattleType), type);
				// Queued as a non-battle task instead of being started at once.
				Session.Instance.Queues.QueueNonBattle(()=>ReplayAttackCommand.StartCoroutine(new BattleReplayId
				{
					AttackClide = attackClide,
					battleType = battleType,
					ReplayId = replayId,
				}));
			}
		});
	}

	public void Register(string cmdKey, Action<Dictionary<string, string>> callback)
	{
		// Registering the same key again replaces the earlier callback.
		commands[cmdKey.ToLower()] = callback;
	}

	public void Process()
	{
		if (!ConfigUtils.Resolve(Config.Features.deepLinking))
		{
			Logger.Debug("Deep linking disabled.");
			return;
		}

		if (!Session.HasProfile)
		{
			Logger.Debug("AppDeepLinking.Process should only be ran when there is session and profile, for safety");
			return;
		}
		
		if (!UnityEngine.Application.isEditor)
		{
			FB.GetDeepLink(result =>
			{
				if (string.IsNullOrEmpty(result.Error))
				{
					var link = result.Text;
					if (!string.IsNullOrEmpty(link) && link != lastLink)
					{
						lastLink = link;
						ProcessUri(link);
					}
					else Logger.Log("Deep link ignored uri " + link);
				}
				else Logger.DebugCh("plugins", "Deep link result err " +result.Error);
			});
		}
	}

	private void ProcessUri(string uri)
	{
		Logger.Info("Deep link process uri " + uri);
		var match = Regex.Match(uri, @"([\w|\.]+)\:\/\/(\w*)\??(.*)");
		if (match.Success)
		{
			var cmd = match.Groups[2].ToString();
			if (!string.IsNullOrEmpty(cmd))
			{
				cmd = WWW.UnEscapeURL(cmd);
				var paramStr = match.Groups[3].ToString();
				var param = new Dictionary<string, string>();
				var parts = paramStr.Split('&');
				foreach (var part in parts)
				{
					if (!string.IsNullOrEmpty(part))
					{
						// The name must be word characters and the value is everything after the
						// first "=", so "a=b=c" gives a -> "b=c". Parts with no "=" are dropped,
						// and a repeated name keeps its last value.
						var valMatch = Regex.Match(part, @"(\w+)=(.*)");
						if (valMatch.Success)
						{
							var name = valMatch.Groups[1].ToString();
							var val = WWW.UnEscapeURL(valMatch.Groups[2].ToString());
							if(!string.IsNullOrEmpty(name))
							{
								param[name] = val;
							}
						}
					}
				}
				RunCmd(cmd,param);
			}
			else Logger.Warn("Deep link url empty cmd: "+uri);			
		}
		else Logger.Warn("Deep link url matching failed: " + uri);
	}

	public void RunCmd(string key, Dictionary<string, string> param)
	{
		if (commands.ContainsKey(key))
		{
			// A key registered with a null callback is skipped without any log.
			if(commands[key]!=null)
			{
				try
				{
					Logger.Debug("Run deep link cmd: " + key+ ": " + JsonWriter.Serialize(param));
					commands[key](param);
				}
				catch(Exception ex)
				{
					Logger.Error(73, "Error processing deep link cmd: " + ex);
				}
			}
		}
		else Logger.Debug("Deep link unknown cmd: " + key);
	}
}
