/*
 * Extends the entity template with projectile settings and nests the base class's own fields
 * inside key 2 of the same record. The private _wbase flag tells ReadKey and Write whether they
 * are inside that nested block. While the flag is set they defer to EntityTemplate; otherwise they
 * handle the outer projectile fields.
 */
namespace com.torvinex.wolf.config {
	using com.torvinex.wolf;
    using raksha;
    using JetBrains.Annotations;
	using System.ComponentModel;
	using JsonFx.Json;
    using System.Linq;
    using UnityEngine;

public class ProjectileTemplate : EntityTemplate {
    public string id = string.Empty;
    [DefaultValue(ProjectileType.Tracking)]
    public ProjectileType projectileType = ProjectileType.Tracking;
    [DefaultValue(0.0f)]
    public float targetOffset;
    [DefaultValue(0.0f)]
    public float targetOffsetDegrees;
    [DefaultValue(0.0f)]
    public float focusHeight;
    [DefaultValue(0.0f)]
    public float focusHeightDistance;
    [DefaultValue(null)]
    public ProjectileChaining chaining;
    [DefaultValue(null)]
    public DamageInfo payloadDamage;

    public ProjectileTemplate() {
    }

    public ProjectileTemplate(RakshaRoot root) : base(root) {
    }

    protected override void ReadKey(int _key, ProtoInput _input) {
        // While _wbase is set, every key belongs to the nested base block and goes to
        // EntityTemplate whatever its number, so key 1 there is not this class's id.
        if (_wbase) base.ReadKey(_key, _input);
        else switch (_key) {
            case 1:
                id = _input.ReadString();
                break;
            case 2:
                // The flag is set before the nested block is read into this same object and
                // cleared straight after. This sends the keys inside the block to base.ReadKey,
                // and keys after key 2 are again read as projectile fields.
                _wbase = true;
                _input.ReadObject(this);
                _wbase = false;
                break;
            case 3:
                projectileType = (ProjectileType)_input.ReadUint();
                break;
            case 4:
                targetOffset = _input.ReadFloat();
                break;
            case 5:
                targetOffsetDegrees = _input.ReadFloat();
                break;
            case 6:
                focusHeight = _input.ReadFloat();
                break;
            case 7:
                focusHeightDistance = _input.ReadFloat();
                break;
            case 8:
                chaining = (ProjectileChaining)_input.ReadObject(typeof(ProjectileChaining));
                break;
            case 100:
                payloadDamage = (DamageInfo)_input.ReadObject(typeof(DamageInfo));
                break;
            default:
                _input.Skip();
                break;
        }
    }

    public override void Write(ProtoOutput _output) {
        if (_wbase) base.Write(_output);
        else {
            // id is written unconditionally, while projectileType and the numeric fields below are
            // left out when they hold their defaults.
            _output.Write(1, id);
            _wbase = true;
            // Writing this object under key 2 re-enters Write with the flag set, and that call
            // emits only the base fields.
            _output.Write(2, this);
            _wbase = false;
            if (projectileType != ProjectileType.Tracking) _output.Write(3, (uint)projectileType);
            if (targetOffset != 0) _output.Write(4, targetOffset);
            if (targetOffsetDegrees != 0) _output.Write(5, targetOffsetDegrees);
            if (focusHeight != 0) _output.Write(6, focusHeight);
            if (focusHeightDistance != 0) _output.Write(7, focusHeightDistance);
            if (chaining != null) _output.Write(8, chaining);
            if (payloadDamage != null) _output.Write(100, payloadDamage);
        }
    }

    private bool _wbase;
}
}
