using System.Collections.Generic;
using com.torvinex.wolf.config;

/// <summary>
/// One animation request on an entity; the newest pushed request plays, and popping it lets the one
/// below play again.
/// </summary>
public class EntityAnimationStack
{
    public readonly AbilityAnimationType Type;
    public readonly AbilityTemplate Ability;

    private readonly EntityStatus status;

    public EntityAnimationStack(EntityStatus status, AbilityAnimationType type, AbilityTemplate ability)
    {
        this.status = status;
        Type = type;
        Ability = ability;
    }

    public bool Popped { get; private set; }

    public void Pop()
    {
        if (!Popped)
        {
            Popped = true;
            status.RemoveAnimation(this);
        }
    }
}
