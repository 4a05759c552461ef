/*
 * Shows the won-or-lost dialog at the end of a battle sequence. Show loads the prefab, stores the
 * close callback, sets the won or lost texts (tinting the overlay on a loss) and adds a titan
 * background if one was given. Close runs that callback before the base close.
 */
using System;
using UnityEngine;
using com.torvinex.wolf.config;
using com.torvinex.wolf.commands;

public class BattleSequenceResultScreen : BaseDialog
{
	public UILabel VictoryOrFailLabel;
	public UILabel DefeatedWhoLabel;
	public UITexture OverlayMask;
	public Color FailedOverlayMask;

	Action OnClose;

	void Won()
	{
		if(VictoryOrFailLabel)
			VictoryOrFailLabel.text = Lang.Tran("battle-seq-won-title");
		if(DefeatedWhoLabel)
			DefeatedWhoLabel.text = Lang.Tran("battle-seq-won-desc");
	}

	void Lost()
	{
		if(VictoryOrFailLabel)
			VictoryOrFailLabel.text = Lang.Tran("battle-seq-lost-title");
		if(DefeatedWhoLabel)
			DefeatedWhoLabel.text = Lang.Tran("battle-seq-lost-desc");

		if(OverlayMask)
			OverlayMask.color = FailedOverlayMask;
	}

	void SetTitan(TitanTemplate titan)
	{
		if(titan != null)
		{
			TitanUtils.CreateFullScreenBackground(gameObject, titan);
		}
	}

	public static void Show(BattleDirector battleDirector, Action onClose)
	{
        // The shared config entry is used if it is non-null. Otherwise the baked config entry is
        // used.
        var prefab = Config.Shared.uiDialogMigration.BattleSequenceResult ?? Config.SharedBaked.uiDialogMigration.BattleSequenceResult;
		var obj = ResourceLoader.Instance.Load(prefab);
		var dialog = RootUI.AddDialogPrefab<BattleSequenceResultScreen>(obj);
		dialog.OnClose = onClose;

		if(battleDirector.AttackerWon)
			dialog.Won();
		else
			dialog.Lost();

		dialog.SetTitan(battleDirector.Setup.TitanGiven);
	}

    public override void Close()
    {
        // The callback runs before base.Close, and a null callback is skipped.
        if (OnClose != null)
        {
            OnClose();
        }

        base.Close();
    }
}
