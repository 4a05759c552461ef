using UnityEngine;

/// <summary>
/// One unit of mana shown in the spell bar; it sits in a slot or is held while being spent.
/// </summary>
public class ManaElement : MonoBehaviour
{
    public ManaSlot Slot;
    public ManaSlot AnimatorSlot;

    /// <summary>Held by the player's drag rather than resting in a slot.</summary>
    public bool InHand;

    /// <summary>Whether the element animates for the slot (null asks whether it animates at all without a slot).</summary>
    public bool IsManaAnimator(ManaSlot slot)
    {
        return AnimatorSlot == slot;
    }
}
