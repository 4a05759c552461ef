/*
 * Holds a single range multiplier stored under key 1.
 */
namespace com.torvinex.wolf.config {
	using com.torvinex.wolf;
    using raksha;
    using JetBrains.Annotations;
	using System.ComponentModel;
	using JsonFx.Json;
    using System.Linq;
    using UnityEngine;

public class RangeModifierEffect : RakshaItem {
    [DefaultValue(0.0f)]
    public float multiplyValue;

    public RangeModifierEffect() {
    }

    public RangeModifierEffect(RakshaRoot root) : base(root) {
    }

    protected override void ReadKey(int _key, ProtoInput _input) {
        switch (_key) {
            case 1:
                multiplyValue = _input.ReadFloat();
                break;
            default:
                _input.Skip();
                break;
        }
    }

    public override void Write(ProtoOutput _output) {
        // A multiplier of zero is not written and reads back as zero from the field default, so
        // absent data and an explicit zero look the same.
        if (multiplyValue != 0) _output.Write(1, multiplyValue);
    }
}
}
