/*
 * Describes one cast: its producer, the target entity and point, and an optional modifier and
 * source spell. Clone copies these but leaves IsReflecting at false. CloneFor also re-aims the
 * point at another entity's center.
 */
using UnityEngine;
using com.torvinex.wolf.config;

#region CastData

public class CastData
{
    public readonly TileEntity Producer;
    public TileEntity Target;
    public Vector3 TargetPosition;
    public CastModifier Modifier;
    public Spell SourceSpell;
    public bool IsReflecting;

    #region Constructor

    public CastData (TileEntity producer, TileEntity target, Vector3 position)
    {
        Producer = producer;
        Target = target;
        TargetPosition = position;
    }

    #endregion

    public static CastData CreateSelfCast (TileEntity self)
    {
        return new CastData(self, self, self.CenterPosition);
    }

    #region Utils

    public CastData Clone ()
    {
        CastData clone = new CastData(Producer, Target, TargetPosition);
        clone.Modifier = Modifier;
        clone.SourceSpell = SourceSpell;
        return clone;
    }

    public CastData CloneFor (TileEntity entity)
    {
        CastData clone = Clone();
        clone.TargetPosition = entity.CenterPosition;
        return clone;
    }

    #endregion

    #region Properties

    public TileWorld World {
        // Prefers the producer's world and falls back to the target's, so at least one of them
        // must be set.
        get { return Producer != null ? Producer.World : Target.World; }
    }

    #endregion
}

#endregion
