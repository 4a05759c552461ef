/*
 * Sets the result title and its colour from the battle outcome, and does nothing when no label is
 * assigned.
 */
using UnityEngine;

public class BattleResultInfoResult : BattleResultInfo
{
    [SerializeField]
    private UILabel VictoryOrFailLabel;
    [SerializeField]
    private Color winColor;
    /// <summary>
    /// Used for every title that is not a win.
    /// </summary>
    [SerializeField]
    private Color looseColor;

    public override void Setup(BattleDirector director)
    {
        Logger.InfoCh("UI", GetType().Name + ".Setup");

        bool won = director.UserWon;

        if(VictoryOrFailLabel)
        {
            if (won)
            {
                // A win with less destruction done than available gets the plain victory title;
                // reaching the available amount gives the epic title.
                if (director.DestructionDone < director.DestructionAvaviable)
                {
                    VictoryOrFailLabel.text = Lang.Tran("battle-result-epic-title", "VICTORY!");
                }
                else
                {
                    VictoryOrFailLabel.text = Lang.Tran("battle-result-epic-victory-title", "EPIC VICTORY!");
                }
                VictoryOrFailLabel.color = winColor;
            }
            else if (director.UserRetreated)
            {
                VictoryOrFailLabel.text = Lang.Tran("battle-result-retreat-title", "RETREAT!");
                VictoryOrFailLabel.color = looseColor;
            }
            else if (director.UserOnDefense)
            {
                VictoryOrFailLabel.text = Lang.Tran("battle-result-def-loss-title", "DEFENCE FAILED!");
                VictoryOrFailLabel.color = looseColor;
            }
            else
            {
                VictoryOrFailLabel.text = Lang.Tran("battle-result-loss-title", "ATTACK FAILED!");
                VictoryOrFailLabel.color = looseColor;
            }
        }

    }
}
