/*
 * Carries one hit from an attacker to a target. It is built from a CastData, copying its producer
 * and target, and falls back to a new DamageInfo when none is given. GeneratePosition picks an
 * impact point on the side of the target that faces the attacker. ProduceAttack hands the object
 * to the attacker's status; ReceiveOnTarget hands it to the target's status and then fires the
 * optional listener.
 */
using UnityEngine;
using System;
using com.torvinex.wolf.config;

#region AttackData

public class AttackData
{
    public TileEntity Attacker;

    public TileEntity Target;

    public Vector3 Position;

    public float Damage;

    public DamageInfo DmgInfo;

    public CastData CastData;

    public bool Inherited;

    public Action ReceivedOnTargetListner;

    #region Properties

    public float RawDamage { get; private set; }

    public string Type
    {
        get { return DmgInfo.type; }
    }

    #endregion

    #region Constructor

    public AttackData (CastData castData, float dmg, DamageInfo dmgInfo)
    {
        CastData = castData;
        Attacker = castData.Producer;
        Target = castData.Target;
        // Both start at the given value; Damage is a public field that can be changed later, while
        // RawDamage keeps the original because its setter is private.
        RawDamage = Damage = dmg;

        if (dmgInfo != null)
        {
            DmgInfo = dmgInfo;
        } else {
            DmgInfo = new DamageInfo(Config.GameHandle.Root);
        }
    }

    #endregion

    public void GeneratePosition ()
    {
        Vector3 diff = Attacker.Position.Center - Target.Position.Center;

        // Building targets use their rectangular footprint, except when the attacker's template is
        // a projectile; those hits use the circular radius below.
        if (Target.TemplateAsBuilding != null && !(Attacker.Template is ProjectileTemplate))
        {
            float halfWidth = Target.TemplateAsBuilding.width * 0.5f;
            float halfHeight = Target.TemplateAsBuilding.height * 0.5f;
            // Dividing the offset by the half extents shows which side faces the attacker. For
            // example, half width 2, half height 1 and offset (3, 1) give 1.5 and 1, so the x side
            // wins and the point is center + (2, 0.67).
            float nwidth = diff.x / halfWidth;
            float nheight = diff.y / halfHeight;

            float absWidth = Mathf.Abs(nwidth);
            float absHeight = Mathf.Abs(nheight);

            if (absWidth > absHeight)
            {
                Position = Target.Position.Center + new Vector3(Mathf.Sign(nwidth) * halfWidth, diff.y / absWidth, 0);
            }
            else if (absHeight > 0)
            {
                Position = Target.Position.Center + new Vector3(diff.x / absHeight, Mathf.Sign(nheight) * halfHeight, 0);
            }
            else
            {
                // A zero offset on both axes would divide by zero above, so the hit lands on the
                // center.
                Position = Target.Position.Center;
            }
        }
        else
        {
            // Clamp to maximum physical boundary of entity (e.g. size/radius).
            Position = Target.CenterPosition + diff.normalized * Target.Template.physicalRadius;
        }
    }

    public void ProduceAttack ()
    {
        Attacker.Status.ProduceAttack(this);
    }

    public void ReceiveOnTarget ()
    {
        if (Target != null) {
            Target.Status.ReceiveAttack(this);
        }

        // The listener fires even when Target is null.
        if (ReceivedOnTargetListner != null) {
            ReceivedOnTargetListner();
        }
    }
}

#endregion
