using com.torvinex.wolf.config;
using com.torvinex.wolf.liveconfig;
using UnityEngine;

/// <summary>
/// Shop cell of a time-limited bundle: its portrait (name, image, price), a countdown to the end of
/// the offer, and buying the bundle's in-app purchase on tap. The button is disabled once the offer
/// ends.
/// </summary>
public class TimeLimitedBundlePanel : MonoBehaviour
{
	public PortraitPanelSymbol Portrait;
	public Countdown Countdown;

	private TimeLimitedBundle bundle;

	public void Setup(BaseDialog topDialog, TimeLimitedBundle bundle)
	{
		this.bundle = bundle;
		Portrait.SetTemplate(bundle);
		InAppPurchaseBundle purchase = Config.Shared.GetInAppPurchaseBundleById(bundle.bundle);
		if (Portrait.Button != null)
		{
			Portrait.Button.Enable();
			Portrait.Button.ResetOnClick(b =>
			{
				if (purchase != null && !Ended)
				{
					Analytics.TrackEvent("app.view", "app_funnel_page", "shop_button_" + bundle.id);
					Session.Instance.StartCoroutine(WolfIAP.StartPurchaseTask(purchase, null, "shop"));
				}
			});
		}
		if (Countdown != null)
		{
			Countdown.SetFormatTran("available-for");
			Countdown.OnFinished = OfferEnded;
			if (Countdown.SetTargetTime(DateUtils.UnixTimeStampToDateTime((long)bundle.endTime)))
			{
				OfferEnded();
			}
		}
	}

	private bool Ended
	{
		get { return bundle == null || (ulong)ServerTime.Instance.GetCurrentTimeLong() >= bundle.endTime; }
	}

	private void OfferEnded()
	{
		if (Portrait != null && Portrait.Button != null)
		{
			Portrait.Button.Disable();
		}
	}
}
