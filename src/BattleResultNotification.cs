using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;

/// <summary>A battle against the player finished: it joins the recent defences and its result dialog is queued.</summary>
public class BattleResultNotification : NotificationBase
{
    public BattleResultTO BattleResult;

    public override void PopulateFromTo(NotificationTO notificationTo)
    {
        base.PopulateFromTo(notificationTo);
        BattleResult = notificationTo.battleResult;
    }

    protected override void OnAddedNonHistoric(NotificationPeriod period)
    {
        base.OnAddedNonHistoric(period);
        if (BattleResult != null && Profile != null && BattleResult.defenderClide == Profile.Clide)
        {
            Profile.Records.AddDefenceBattle(BattleResult);
            // The player sees the defence once back out of battles.
            BattleResultTO defence = BattleResult;
            Session.Instance.Queues.QueueNonBattle(() => DefenceResultDialog.Show(defence));
        }
    }
}
