using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>HUD button of the current points event; remembers per event whether the player has seen it.</summary>
public class PointsEventButton : MonoBehaviour
{
	private const string SeenKey = "PointsEventSeen_";

	public static bool HasPointsEventBeenSeen(com.torvinex.wolf.liveconfig.PointsEvent pointsEvent)
	{
		return pointsEvent != null && PlayerPrefs.GetInt(SeenKey + pointsEvent.id, 0) == 1;
	}

	public static void SetPointsEventSeen(com.torvinex.wolf.liveconfig.PointsEvent pointsEvent)
	{
		if (pointsEvent != null)
		{
			PlayerPrefs.SetInt(SeenKey + pointsEvent.id, 1);
		}
	}

	public void OnClick()
	{
		PointsEventDialog.Show();
	}
}
