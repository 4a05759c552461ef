/*
 * Writes the battle's elapsed time, floored to a whole number, into an optional label as a
 * readable time span.
 */
using UnityEngine;

public class BattleResultInfoTimeTaken : BattleResultInfo
{
    [SerializeField]
    private UILabel TimeTakenLabel;

    public override void Setup(BattleDirector director)
    {
        Logger.InfoCh("UI", GetType().Name + ".Setup");

        if (TimeTakenLabel)
        {
            TimeTakenLabel.text = DateUtils.CreateFriendlyTimeSpanString(Mathf.FloorToInt(director.TimeSinceStart), string.Empty);
        }

    }
}
