/*
 * Configures projectile chaining with a chain count and an optional branching range, stored under
 * keys 1 and 2.
 */
namespace com.torvinex.wolf.config {
	using com.torvinex.wolf;
    using raksha;
    using JetBrains.Annotations;
	using System.ComponentModel;
	using JsonFx.Json;
    using System.Linq;
    using UnityEngine;

public class ProjectileChaining : RakshaItem {
    [DefaultValue(0L)]
    public uint chainCount;
    [DefaultValue(null)]
    public IntRange branching;

    public ProjectileChaining() {
    }

    public ProjectileChaining(RakshaRoot root) : base(root) {
    }

    protected override void ReadKey(int _key, ProtoInput _input) {
        switch (_key) {
            case 1:
                chainCount = _input.ReadUint();
                break;
            case 2:
                // The range is a nested object read as its own message. When key 2 is absent,
                // branching stays null.
                branching = (IntRange)_input.ReadObject(typeof(IntRange));
                break;
            default:
                _input.Skip();
                break;
        }
    }

    public override void Write(ProtoOutput _output) {
        if (chainCount != 0u) _output.Write(1, chainCount);
        // A null range writes nothing, so on reading, branching is null again.
        if (branching != null) _output.Write(2, branching);
    }
}
}
