using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// Base of the battle HUDs: the opponent's name, showing and hiding with the HUD, and the exit
/// button that asks before retreating.
/// </summary>
public class BaseBattleHud : BaseHudUi
{
    public UILabel nameLbl;
    public UILabel allianceLbl;
    public ButtonSymbol ExitButton;

    /// <summary>0 while hidden, 1 once fully shown.</summary>
    public float VisiblityAnimation { get; private set; }

    public TileWorld World
    {
        get { return TileWorld.Primary; }
    }

    public BattleDirector Director
    {
        get { return World != null ? World.BattleDirector : null; }
    }

    protected override void Start()
    {
        base.Start();
        if (ExitButton != null)
        {
            ExitButton.OnClick += b => ExitClicked();
        }
    }

    protected virtual void Update()
    {
        VisiblityAnimation = Mathf.MoveTowards(VisiblityAnimation, Visible ? 1f : 0f, Time.deltaTime / SlideTime);
    }

    /// <summary>Shows the defender's name ("Unknown" if it has none) and alliance in the labels.</summary>
    protected void SetupNameAndAllianceFromDefender()
    {
        TileWorld world = World;
        if (world == null)
        {
            return;
        }
        WorldPlayerInfo defender = world.DefensiveOwner != null ? world.DefensiveOwner.PlayerInfo : null;
        if (defender == null || defender.Profile == null)
        {
            defender = world.Setup != null ? world.Setup.Defender : null;
        }
        string name = defender != null ? defender.Name : null;
        if (nameLbl != null)
        {
            nameLbl.text = string.IsNullOrEmpty(name) ? "Unknown" : name;
        }
        if (allianceLbl != null)
        {
            allianceLbl.text = defender != null && defender.Profile != null && defender.Alliance != null ? defender.Alliance.Name : string.Empty;
        }
    }

    public virtual string GetExitText()
    {
        return Lang.Tran("question-exit", "Leave?");
    }

    public virtual string GetExitButtonText()
    {
        return Lang.Tran("button-exit", "Leave");
    }

    /// <summary>Ends the battle (a recorded retreat), or leaves at once before it started.</summary>
    public virtual void ExitClicked()
    {
        TileWorld world = World;
        if (world == null)
        {
            return;
        }
        BattleDirector director = Director;
        if (director != null && director.Stage != BattleDirectorStage.NotStarted && director.Stage != BattleDirectorStage.none && director.Stage != BattleDirectorStage.Finished)
        {
            if (world.InputProvider != null)
            {
                world.InputProvider.AddEnded();
            }
            else
            {
                director.Retreat();
            }
        }
        else
        {
            world.WorldSession.OnEndOfSession();
        }
    }
}
