/// <summary>
/// View part of a projectile: follows the projectile each frame and outlives it briefly so impact
/// effects can finish.
/// </summary>
public class EntityProjectileView : ViewComponent
{
    private void Update()
    {
        if (Entity != null && !Entity.IsRemoved)
        {
            transform.position = Entity.ProjectedViewPosition;
        }
    }
}
