/// <summary>
/// Runs the home village: finishes building work (through the HUD's canvas queue) and troop upgrades
/// whose time is up and restores the buildings' health when the world is made.
/// </summary>
public class CanvasDirector : TileWorldComponent
{
    private const float CHECK_SECONDS = 1f;

    private float checkLeft;
    private readonly System.Collections.Generic.HashSet<EntityBuilding> finishing = new System.Collections.Generic.HashSet<EntityBuilding>();

    public override void InitialEntitiesPopulated()
    {
        World.Entities.ForEachBuilding(building =>
        {
            building.Status.SetHealth(building.Status.MaxHealth);
            return true;
        });
    }

    public override void Tick(float deltaTime)
    {
        checkLeft -= deltaTime;
        if (checkLeft > 0f || !Session.Exists || Session.Instance.Profile == null || Session.Instance.Profile.World != World)
        {
            return;
        }
        checkLeft = CHECK_SECONDS;
        PlayerTroops troops = Session.Instance.Profile.Troops;
        com.torvinex.wolf.config.TroopTemplate upgraded = troops.FindUpgradingTroop();
        if (upgraded != null && troops.FindUpgradeFinishTimeLeft() <= System.TimeSpan.Zero)
        {
            comms.FinishUpgradeTroopCommand.StartSequence(upgraded);
        }
        foreach (EntityBuilding building in World.Entities.IterateBuildings())
        {
            if (building.CanFinishWork() && !building.Entity.IsRemoved && finishing.Add(building))
            {
                // Finishing replaces the building, which the world cannot do within its tick: the HUD
                // runs it next, when no dialog is open. A first build keeps its entity for later work.
                Session.Instance.Queues.QueueCanvas(() =>
                {
                    finishing.Remove(building);
                    comms.FinishBuildingWorkCommand.StartSequence(building);
                });
                break;
            }
        }
    }
}
