using System.Collections.Generic;
using com.torvinex.wolf.liveconfig;
using UnityEngine;

/// <summary>
/// Badge on a shop category that holds time-limited bundles: how many are on offer now and a
/// countdown to the end of the one ending first. Hides itself when none is on offer.
/// </summary>
public class TimeLimitedBundleButton : MonoBehaviour
{
	public UILabel CountLabel;
	public Countdown Countdown;

	/// <summary>Time-limited bundles are shown in the shop (feature switch).</summary>
	public static bool TimeLimitedBundlesEnabled
	{
		get { return Config.Shared != null && Config.Features != null && Config.Features.timeLimitedBundles.Resolve(false); }
	}

	private void OnEnable()
	{
		Refresh();
	}

	private void Refresh()
	{
		List<TimeLimitedBundle> bundles = TimeLimitedBundlesEnabled ? Config.LiveHandle.GetBundlesToShow(Config.Shared, ShopCategoryDialog.DebugTimeLimitedBundles()) : null;
		if (bundles == null || bundles.Count == 0)
		{
			gameObject.SetActive(false);
			return;
		}
		PopulateUtil.Populate(CountLabel, bundles.Count.ToString());
		if (Countdown != null)
		{
			ulong end = ulong.MaxValue;
			foreach (TimeLimitedBundle bundle in bundles)
			{
				end = bundle.endTime < end ? bundle.endTime : end;
			}
			Countdown.OnFinished = Refresh;
			Countdown.SetTargetTime(DateUtils.UnixTimeStampToDateTime((long)end));
		}
	}
}
