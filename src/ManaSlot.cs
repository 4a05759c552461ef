using UnityEngine;

/// <summary>
/// A place in the spell bar where one unit of mana is shown; it may hold a mana element.
/// </summary>
public class ManaSlot : MonoBehaviour
{
    public ManaElement ManaElement { get; private set; }

    public void ConnectManaElement(ManaElement element)
    {
        ManaElement = element;
        if (element)
        {
            element.transform.parent = transform;
            element.transform.localPosition = Vector3.zero;
            element.Slot = this;
        }
    }

    public void DisconnectManaElement()
    {
        if (ManaElement && ManaElement.Slot == this)
        {
            ManaElement.Slot = null;
        }
        ManaElement = null;
    }

    public void DestroyManaElement()
    {
        if (ManaElement)
        {
            Destroy(ManaElement.gameObject);
        }
        ManaElement = null;
    }

    /// <summary>Makes this slot's element the one that plays the mana animation.</summary>
    public void SetAsAnimator()
    {
        if (ManaElement)
        {
            ManaElement.AnimatorSlot = this;
        }
    }
}
