/*
 * Result dialog for a defence, shown through Show with a prefab from the shared config or, failing
 * that, the baked config. The battle result is set right after the dialog is added, before Unity
 * calls Start. Start then fills in the won/lost nodes, the attacker name, the honour change, the
 * age of the defence and a list of earlier defences. The primary world is paused while the dialog
 * exists and unpaused in OnDestroy.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using ServerData = com.torvinex.wolf.model;

public class DefenceResultDialog : BaseDialog
{
	[SerializeField] private GameObject[] AttackerWonNodes;
	[SerializeField] private GameObject[] AttackerLostNodes;
	[SerializeField] private UILabel AttackerNameLabel;
	[SerializeField] private ResourceAmountSymbol Honour;
	[SerializeField] private UILabel DefenceAge;
	[SerializeField] private GameObject RecentDefencesHolder;
	[SerializeField] private SAPooledUITable RecentDefencesGrid;
	[SerializeField] private BattleLogItem RecentDefenceItem;
	[SerializeField] private int MaxRecentDefencesToShow;
	
	private BattleResultTO battleResult;

	public static void Show(BattleResultTO battleResult)
	{
		var prefab = Config.Shared.uiConfig.defenceResultDialog ?? Config.SharedBaked.uiConfig.defenceResultDialog;

		if (prefab != null)
		{
			var go = ResourceLoader.Instance.Load(prefab) as GameObject;
			if (go != null)
			{
				var ui = RootUI.AddDialogPrefab<DefenceResultDialog>(go);
				ui.battleResult = battleResult;
			}
		}
	}
	
	protected override void Start() 
	{
		base.Start();
		if (TileWorld.Primary != null)
		{
			TileWorld.Primary.Paused = true;
		}
		
		GameObjectUtils.SetAllActive(battleResult.attackerWon, AttackerWonNodes);
		GameObjectUtils.SetAllActive(!battleResult.attackerWon, AttackerLostNodes);
		
		if (AttackerNameLabel != null)
		{
			AttackerNameLabel.text = battleResult.attackerName;	
		}

		if (Honour != null)
		{
			Honour.SetType(ResourceType.Honour);
			Honour.SetAmount(battleResult.defenderHonourChange);
		}
		
		if (DefenceAge != null)
		{
			// The timestamp is read as Unix time, and the age is measured against server time.
			var date = DateUtils.UnixTimeStampToDateTime((long)battleResult.timestamp);
			PopulateUtil.Populate(DefenceAge, Lang.Tran("battle-log-time-ago", "Time", DateUtils.CreateFriendlyTimeSpanString(ServerTime.Instance.GetCurrentTime() - date, string.Empty, false), "[Time] ago"));
		}

		if (RecentDefencesGrid != null && RecentDefenceItem != null)
		{
			var defences = Session.Instance.Profile.Records.RecentDefences;
			var latestDefences = new List<BattleResultTO>();
			int lastIndex = defences.Count - 1;
			// Walks backwards from the second-to-last record, skipping the last, newest first.
			// With 10 records and MaxRecentDefencesToShow 3, it takes indices 8, 7 and 6; with one
			// or no records the loop never runs and the holder is hidden.
			for (int i = lastIndex - 1, end = Mathf.Max(lastIndex - MaxRecentDefencesToShow, 0); i >= end; i--)
			{
				latestDefences.Add(defences[i]);
			}
			GameObjectUtils.SetActiveIfExists(RecentDefencesHolder, latestDefences.Count > 0);
			if (latestDefences.Count > 0)
			{
				RecentDefencesGrid.Populate(RecentDefenceItem, latestDefences, (item, defence) =>	{	item.Populate(defence);	});
			}
		}
	}

	/// <summary>
	/// The replay button: watches this defence as the server recorded it (ReplayAttackCommand.StartUserBeingAttacked),
	/// which goes home when the replay ends.
	/// </summary>
	public void OnReplayClicked()
	{
		Close();
		comms.ReplayAttackCommand.StartUserBeingAttacked(battleResult);
	}

	public override void Close()
	{
		base.Close();
	}

	private void OnDestroy()
	{
		if (TileWorld.Primary != null)
		{
			TileWorld.Primary.Paused = false;
		}
	}
}
