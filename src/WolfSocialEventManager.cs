/*
 * Parses a Game Center authentication response, given as a JSON array string, into a
 * GameCenterVerification, raises gcAuthenticatedEvent with it and passes it to
 * ValidateAuthToken.ValidateGameCenter. The component keeps its object alive across scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;
using com.torvinex.rpc.userservice;


public class WolfSocialEventManager : MonoBehaviour
{

	public static event Action<GameCenterVerification> gcAuthenticatedEvent;

	private void Awake ()
	{
		gameObject.name = this.GetType().ToString();
		DontDestroyOnLoad(this);
	}
	public void AuthenticateGC(string response)
	{
		Logger.InfoCh("social", "AuthenticateGC - response length=" + (response != null ? response.Length : 0));
		
		IList json;
		try
		{
			// A response that parses but isn't a list becomes null through the cast and is
			// rejected by the count check below, not by the catch.
			json = JsonReader.Deserialize (response) as IList;
		}
		catch(Exception)
		{
			Logger.WarnCh("social", "Failed to parse GC authentication");
			return;
		}

		// Elements are read by position, in this order: playerId, publicKeyUrl, signature, salt,
		// timestamp.
		if(json != null && json.Count == 5)
		{
			GameCenterVerification cred = new GameCenterVerification();
			cred.playerId = json[0].ToString();
			cred.publicKeyUrl = json[1].ToString();
			cred.signature = json[2].ToString();
			cred.salt = json[3].ToString();
			long time = 0;
			// A timestamp that won't parse leaves time at 0 instead of rejecting the response.
			long.TryParse(json[4].ToString(),out time) ;
			cred.timestamp = time;
			cred.bundleId = Debug.isDebugBuild ? "com.evnetor.shadowsouls" : "com.evnetor.shadowsouls";

			Logger.InfoCh("social",
			              "AuthenticateGC - playerId=" + cred.playerId +
			              " publicKeyUrl=" + cred.publicKeyUrl + 
			              " timestamp=" + cred.timestamp);

			// Subscribers run before validation starts.
			if(gcAuthenticatedEvent != null)
			{
				gcAuthenticatedEvent(cred);
			}

			ValidateAuthToken.ValidateGameCenter(cred);
		}
		else
		{
			Logger.WarnCh("social", "GC array not correct");
		}
		
	}

	public static void AuthenticateGameCenter()
	{
	}
}
