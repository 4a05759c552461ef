/*
 * Plays an ability's sound from the entity's object when it starts casting, and after each frame
 * turns the model toward the entity's model-space facing. OnInit subscribes the cast handler and
 * OnRelease unsubscribes that same handler.
 */
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// View part that plays an entity's cast sounds and turns its model to where it faces.
/// </summary>
public class EntityAbilityView : ViewComponent
{
    public override void OnInit()
    {
        base.OnInit();
        Entity.Abilities.OnStartCast += HandleStartCast;
    }

    private void HandleStartCast(AbilityTemplate ability, CastData castData)
    {
        if (ability != null && !string.IsNullOrEmpty(ability.soundKey))
        {
            Sound.PostEvent(ability.soundKey, gameObject);
        }
    }

    private void LateUpdate()
    {
        if (Entity != null && !Entity.IsRemoved)
        {
            Vector3 facing = TileViewUtils.ModelToView(Entity.Position.Facing);
            // A near-zero facing vector is skipped because LookRotation needs a non-zero
            // direction, so the model keeps its last rotation.
            if (facing.sqrMagnitude > 0.0001f)
            {
                transform.rotation = Quaternion.LookRotation(facing, Vector3.up);
            }
        }
    }

    public override void OnRelease()
    {
        base.OnRelease();
        if (Entity != null)
        {
            // Removes the handler added in OnInit, so the released view stops receiving cast
            // events.
            Entity.Abilities.OnStartCast -= HandleStartCast;
        }
    }
}
