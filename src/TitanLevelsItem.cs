/*
 * Shows one titan level row: the gain at that level through TitanLevelInfo, a level label, a check
 * mark once reached, and an experience bar.
 */
using com.torvinex.wolf.config;
using UnityEngine;

public class TitanLevelsItem : MonoBehaviour
{
	[SerializeField] private TitanLevelInfo levelInfo;
	[SerializeField] private BarSymbol progressBar;
	[SerializeField] private GameObject checkMark;
	[SerializeField] private UILabel levelName;

	public void Setup(TitanTemplate titanTemplate, int level)
	{
		levelInfo.UpdateInfo(titanTemplate, level);

		PopulateUtil.Populate(levelName, Lang.Tran("level-n", new System.Collections.Generic.Dictionary<string, string>
		                                           {
			{"Level", level.ToString()},
		}));

		float value = 0f;
		float maxValue = 1f;

		bool hasLevel = false;

		PlayerTitans titans = Session.Instance.Profile.Titans;
		int titanLevel = titans.GetTitanLevel(titanTemplate.id);

		// For a titan at level 3, the rows for levels up to 3 are full and checked. Row 4 shows
		// current XP against the cap, and row 5 onwards stays at 0 of 1, an empty bar.
		if (titanLevel >= level)
		{
			value = 1f;
			hasLevel = true;
		}
		else if (titanLevel == level-1)
		{
			value = titans.GetTitanXp(titanTemplate.id); 
			maxValue = titans.GetTitanXpCap(titanTemplate.id);
		}

		GameObjectUtils.SetActiveIfExists(checkMark, hasLevel);

		if (progressBar != null)
		{
			// The secondary value is zeroed so the bar shows only the primary progress.
			progressBar.SetSecondaryValue(0,0);
			progressBar.SetValue(value, maxValue);
		}
	}

	public BarSymbol GetProgressBar()
	{
		return progressBar;
	}
}
