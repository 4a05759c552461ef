using System;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Short notice that a battle stone was spent; HasFinished once it has shown long enough or was closed.</summary>
public class BattleStoneUsedDialog : BaseDialog
{
	public float DisplayTime = 1.5f;
	private float shownFor;

	public bool HasFinished
	{
		get { return IsClosed || shownFor >= DisplayTime; }
	}

	public static BattleStoneUsedDialog Show()
	{
		return RootUI.ShowDialog<BattleStoneUsedDialog>(Config.Shared.uiConfig.battleStoneUsedDialog);
	}

	protected override void Update()
	{
		base.Update();
		shownFor += Time.deltaTime;
		if (shownFor >= DisplayTime)
		{
			Close();
		}
	}
}
