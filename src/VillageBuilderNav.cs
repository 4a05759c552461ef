using UnityEngine;

/// <summary>
/// A builder: walks to a building with work in progress and works beside it until the work is
/// done, then goes back home; its pet follows it around.
/// </summary>
public class VillageBuilderNav : EntityNavigation
{
    private readonly EntityBuilding home;
    private EntityBuilding work;

    public VillagerPetNav Pet;

    public VillageBuilderNav(EntityBuilding home)
    {
        this.home = home;
    }

    public bool HasValidWork()
    {
        return work != null && !work.Entity.IsRemoved && work.WorkInProgress;
    }

    public void SetWork(EntityBuilding building)
    {
        work = building;
    }

    public override void Tick(float deltaTime)
    {
        EntityBuilding goal = HasValidWork() ? work : home;
        if (goal == null || goal.Entity.IsRemoved)
        {
            Travelling = false;
            return;
        }
        EntityPosition p = goal.Position;
        Vector3 spot = p.Center + new Vector3(p.TileWidth * 0.5f + 0.2f, 0f, 0f);
        if (!Position.IsInRange(spot, 0.3f))
        {
            SetTravelTarget(spot);
            ApplyNavigation(deltaTime);
        }
        else
        {
            Travelling = false;
            Position.FacePosition(p.Center);
        }
        if (Pet != null && Pet.Entity != null)
        {
            Pet.Follow(CenterPosition);
        }
    }
}
