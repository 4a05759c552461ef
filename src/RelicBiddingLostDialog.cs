using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Tells the player's alliance it was outbid on a relic.</summary>
public class RelicBiddingLostDialog : BaseDialog
{
	public static RelicBiddingLostDialog ShowForRelic(string relicId)
	{
		RelicBiddingLostDialog dialog = RootUI.ShowDialog<RelicBiddingLostDialog>();
		if (dialog != null && dialog.Dialog != null)
		{
			// The relic id is itself translated. The last argument is the fallback text, and its
			// [relic] is replaced with that name.
			dialog.Dialog.Desc = Lang.Tran("relic-bidding-lost", "relic", Lang.Tran(relicId), "Your kingdom was outbid for [relic].");
		}
		return dialog;
	}
}
