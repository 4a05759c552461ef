using UnityEngine;

/// <summary>
/// Knocks a villager over: it is pushed away, lies busy for a moment, then gets back up.
/// </summary>
public class FallOverEffect : EntityEffect
{
    private const float DURATION = 1.5f;

    private Vector3 push;

    public FallOverEffect(Vector3 push) : base(null)
    {
        this.push = push;
    }

    public override void SetParent(TileEntity parent)
    {
        base.SetParent(parent);
        SetTimeLeft(DURATION);
        Status.AddBusyLocker(this);
    }

    public override void Tick(float deltaTime)
    {
        Position.Translate(push * deltaTime);
        push *= 0.8f;
        base.Tick(deltaTime);
    }

    public override void OnRemoved()
    {
        base.OnRemoved();
        Status.RemoveBusyLocker(this);
    }
}
