/*
 * Fills the mastery popup for one titan from its mastery path and the profile's star count. The
 * popup names the next star, or says the titan is fully mastered, and sets the progress bar.
 */
using System.Collections.Generic;
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// Popup over a titan portrait's stars: the titan's current mastery stars and what the next star
/// needs (battles won and titan level), with the progress towards it and its reward text.
/// </summary>
public class TitanMasteryContext : MonoBehaviour
{
	public UILabel TitleLabel;
	public UILabel BattlesLabel;
	public UILabel LevelLabel;
	public UILabel RewardLabel;
	public UISprite ProgressBar;

	public void Setup(TitanTemplate titan)
	{
		// The popup hides itself when there is no titan, no mastery path or no profile.
		if (titan == null || titan.masteryPath == null || !Session.HasProfile)
		{
			gameObject.SetActive(false);
			return;
		}
		PlayerTitans titans = Session.Instance.Profile.Titans;
		TitanStarTemplate[] stars = titan.masteryPath.stars;
		int current = titans.GetTitanStars(titan.id);
		// Star counts index the path directly, so with 5 stars and 2 earned, stars[2] is the next
		// one; at 5 earned there is none.
		TitanStarTemplate next = current < stars.Length ? stars[current] : null;
		PopulateUtil.Populate(TitleLabel, Lang.Tran("titan-mastery-stars", new Dictionary<string, string> { { "stars", current.ToString() }, { "total", stars.Length.ToString() } }, "Mastery [stars] / [total]"));
		if (next == null)
		{
			PopulateUtil.Populate(BattlesLabel, Lang.Tran("titan-mastery-complete", "Fully mastered!"));
			PopulateUtil.Populate(LevelLabel, string.Empty);
			PopulateUtil.Populate(RewardLabel, string.Empty);
		}
		else
		{
			// Min caps the shown count at the goal, so 12 wins against 10 needed shows 10 / 10. A
			// requirement of zero leaves its label blank.
			PopulateUtil.Populate(BattlesLabel, next.battlesWon > 0 ? Lang.Tran("titan-mastery-battles", new Dictionary<string, string> { { "amount", Mathf.Min(TitanUtils.GetOffenceWon(titan), next.battlesWon).ToString() }, { "total", next.battlesWon.ToString() } }, "Battles won: [amount] / [total]") : string.Empty);
			PopulateUtil.Populate(LevelLabel, next.titanLevel > 0 ? Lang.Tran("titan-mastery-level", new Dictionary<string, string> { { "amount", Mathf.Min(titans.GetTitanLevel(titan), next.titanLevel).ToString() }, { "total", next.titanLevel.ToString() } }, "Level: [amount] / [total]") : string.Empty);
			PopulateUtil.Populate(RewardLabel, string.IsNullOrEmpty(next.rewardDesc) ? string.Empty : Lang.Tran(next.rewardDesc));
		}
		if (ProgressBar != null)
		{
			float progress = TitanUtils.GetProgressToNextStar(titan);
			// A NaN progress shows as empty, and any other value is clamped to 0..1.
			ProgressBar.fillAmount = float.IsNaN(progress) ? 0f : Mathf.Clamp01(progress);
		}
	}
}
