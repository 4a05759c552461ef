/*
 * Configures a damage reflection effect with a percentage, a maximum distance and two string
 * filters, stored under keys 1 to 4.
 */
namespace com.torvinex.wolf.config {
	using com.torvinex.wolf;
    using raksha;
    using JetBrains.Annotations;
	using System.ComponentModel;
	using JsonFx.Json;
    using System.Linq;
    using UnityEngine;

public class ReflectDmgEffect : RakshaItem {
    [DefaultValue(0.0f)]
    public float percentage;
    public string[] damageTypes = new string[0];
    [DefaultValue(0.0f)]
    public float maxDistance;
    public string[] targetTags = new string[0];

    public ReflectDmgEffect() {
    }

    public ReflectDmgEffect(RakshaRoot root) : base(root) {
    }

    protected override void ReadKey(int _key, ProtoInput _input) {
        switch (_key) {
            case 1:
                percentage = _input.ReadFloat();
                break;
            case 2:
                // Each string list replaces the previous array as a whole when its key is read.
                damageTypes = _input.ReadStrings();
                break;
            case 3:
                maxDistance = _input.ReadFloat();
                break;
            case 4:
                targetTags = _input.ReadStrings();
                break;
            default:
                _input.Skip();
                break;
        }
    }

    public override void Write(ProtoOutput _output) {
        if (percentage != 0) _output.Write(1, percentage);
        // The two string arrays are written on every call, even when empty, while the float fields
        // are left out at zero.
        _output.Write(2, damageTypes);
        if (maxDistance != 0) _output.Write(3, maxDistance);
        _output.Write(4, targetTags);
    }
}
}
