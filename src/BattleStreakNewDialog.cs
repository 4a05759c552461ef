/*
 * Plays the new-record sound and shows the profile's best battle streak; the previous record is
 * shown as that value minus one when the best exceeds 1, and cleared otherwise.
 */
using System;
using UnityEngine;

using com.torvinex.wolf.model;
using ServerData = com.torvinex.wolf.model;

using Action = System.Action;

public class BattleStreakNewDialog : MonoBehaviour {
	[SerializeField] private UILabel streakLabel;
	[SerializeField] private UILabel oldStreakLabel;
	
	private void Start() {
		Sound.PostEvent("new_streak_record", null);
		
		int maxStreak = Session.Instance.Profile.Stats.GetStat("battle-best-streak");

		PopulateUtil.Populate(streakLabel, StringUtils.AddCommasToNumber(maxStreak));
		
		if (maxStreak > 1)
		{
			PopulateUtil.Populate(oldStreakLabel,
				Lang.Tran("battle-streak-prev", "streak", StringUtils.AddCommasToNumber(maxStreak - 1),
					"ALL TIME STREAK RECORD: [streak]"));	
		}
		else
		{
			PopulateUtil.Populate(oldStreakLabel, string.Empty);
		}
	}
}
