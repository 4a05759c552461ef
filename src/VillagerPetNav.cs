/*
 * Moves a pet toward the last point passed to Follow, which the builder's Tick sets to the
 * builder's center. The pet stops within 1.2 units of that point and stays put until Follow is
 * first called.
 */
using UnityEngine;

/// <summary>
/// A builder's pet, which trots after its builder.
/// </summary>
public class VillagerPetNav : EntityNavigation
{
    private Vector3 followPoint;
    private bool following;

    public void Follow(Vector3 point)
    {
        followPoint = point;
        following = true;
    }

    public override void Tick(float deltaTime)
    {
        if (following && !Position.IsInRange(followPoint, 1.2f))
        {
            SetTravelTarget(followPoint);
            ApplyNavigation(deltaTime);
        }
        else
        {
            Travelling = false;
        }
    }
}
