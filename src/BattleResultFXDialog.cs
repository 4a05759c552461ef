/*
 * Plays a victory or defeat effect over the finished world, then closes itself once Duration
 * seconds of updates have passed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Full-screen battle result effect (victory or defeat) played over the finished world.</summary>
public class BattleResultFXDialog : BaseDialog
{
	public GameObject VictoryFx;
	public GameObject DefeatFx;
	public float Duration = 2.5f;

	/// <summary>
	/// Seconds summed from frame times since the dialog began updating.
	/// </summary>
	private float age;

	public static BattleResultFXDialog Show(TileWorld world)
	{
		BattleResultFXDialog dialog = RootUI.ShowDialog<BattleResultFXDialog>();
		if (dialog != null)
		{
			// Victory means at least 50 percent destruction; with no world or no battle director
			// the defeat effect shows.
			bool won = world != null && world.BattleDirector != null && world.BattleDirector.GetDestructionDonePercent() >= 50;
			GameObjectUtils.SetActiveIfExists(dialog.VictoryFx, won);
			GameObjectUtils.SetActiveIfExists(dialog.DefeatFx, !won);
		}
		return dialog;
	}

	protected override void Update()
	{
		base.Update();
		age += Time.deltaTime;
		if (age >= Duration)
		{
			Close();
		}
	}
}
