using UnityEngine;

/// <summary>
/// Base of the view parts on an entity's model; EntityView hands them the entity and passes on
/// its kill and release.
/// </summary>
public class ViewComponent : MonoBehaviour
{
    public EntityView ParentView;
    public TileEntity Entity;

    /// <summary>Whether the model may be destroyed as soon as the entity is removed.</summary>
    public virtual bool Removable
    {
        get { return true; }
    }

    public virtual void OnInit()
    {
    }

    public virtual void OnKilled()
    {
    }

    public virtual void OnRelease()
    {
    }
}
