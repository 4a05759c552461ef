/*
 * Dialog base whose back and close buttons both close the dialog.
 */
using UnityEngine;

using System;

public class BattleSetupExtraDialog : BaseDialog
{
	public virtual void Awake ()
	{
		Dialog.BackClicked = new Action(this.Close);
		Dialog.CloseClicked  = () => { Close(); };
	}
}
