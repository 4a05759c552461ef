/*
 * Base view for one effect; subclasses override the empty SetEffect.
 */
using UnityEngine;

public class EntityEffectView : MonoBehaviour
{
    public virtual void SetEffect(EntityEffect eff) { }
}
