/*
 * Button holding a stack of alike squads. SetSquad starts a new stack and AddSquad appends to it;
 * each change refreshes the count text and the enabled state. TryDeploy queues the first squad not
 * yet Spent at the dropped tile.
 */
using System.Collections.Generic;
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// Deploys squads: one button may stack several alike squads and deploys the next unspent one.
/// </summary>
public class DeployTroopButton : BattleDeployButton
{
    public UISprite Portrait;

    /// <summary>
    /// Kept in the order the squads were added; deploys take the first unspent squad in this order.
    /// </summary>
    private readonly List<Squad> squads = new List<Squad>();

    public int SpawnOrderIndex { get; private set; }

    /// <summary>The squad the next deploy sends, or null when all are spent.</summary>
    public Squad ActiveTroopSquad
    {
        // Only Spent is skipped, so a Queued squad is still returned.
        get { return squads.Find(s => s.State != Squad.SquadSpendState.Spent); }
    }

    public void SetSquad(Squad squad, int spawnOrder)
    {
        // Clearing first means the new squad's spawn order becomes the stack's spawn order.
        squads.Clear();
        AddSquad(squad, spawnOrder);
        if (Portrait != null && squad.Portrait != null)
        {
            ResourceLoader.Instance.LoadInto(Portrait, squad.Portrait.sprite);
        }
    }

    public void AddSquad(Squad squad, int spawnOrder)
    {
        if (squads.Count == 0)
        {
            // Only the first squad sets the spawn order; later squads leave it unchanged.
            SpawnOrderIndex = spawnOrder;
        }
        squads.Add(squad);
        Refresh();
    }

    private void Refresh()
    {
        int left = squads.FindAll(s => s.State != Squad.SquadSpendState.Spent).Count;
        // With three squads and one Spent this shows "x2"; a single squad shows no count.
        SetText(squads.Count > 1 ? "x" + left : string.Empty, 0);
        if (Button != null)
        {
            // The button turns off once every squad is Spent.
            Button.Enabled = left > 0;
        }
    }

    public override bool CanStartDeploy()
    {
        return ActiveTroopSquad != null;
    }

    public override void AddRadiusView(BattleSpellsBar spellsBar, List<DeployRadiusView> radiusViews)
    {
        DeployRadiusView view = DeployRadiusView.Create(Config.WorldConfig.deployTroopRadius, 1f);
        if (view != null)
        {
            radiusViews.Add(view);
        }
    }

    public override bool TryDeploy(TilePosition tile)
    {
        Squad squad = ActiveTroopSquad;
        TileWorld world = TileWorld.Primary;
        // Fails when no squad is left, there is no primary world or input provider, or the tile is
        // off the grid.
        if (squad == null || world == null || world.InputProvider == null || !world.Tiles.InRange(tile.x, tile.y))
        {
            return false;
        }
        world.InputProvider.AddDeploySquad(squad, tile.x, tile.y);
        // Marking it Queued right after handing it to the input provider keeps the count in step
        // until its state changes again.
        squad.State = Squad.SquadSpendState.Queued;
        Refresh();
        return true;
    }
}
