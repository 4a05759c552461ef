/*
 * A two-dimensional integer position whose x and y are stored under keys 1 and 2.
 */
namespace com.torvinex.wolf.config {
	using com.torvinex.wolf;
    using raksha;
    using JetBrains.Annotations;
	using System.ComponentModel;
	using JsonFx.Json;
    using System.Linq;
    using UnityEngine;

public class Position : RakshaItem {
    [DefaultValue(0)]
    public int x;
    [DefaultValue(0)]
    public int y;

    public Position() {
    }

    public Position(RakshaRoot root) : base(root) {
    }

    protected override void ReadKey(int _key, ProtoInput _input) {
        switch (_key) {
            case 1:
                // Both coordinates use ReadIntZ here and WriteZ in Write. The two must be changed
                // together, or values will be decoded with the wrong encoding.
                x = _input.ReadIntZ();
                break;
            case 2:
                y = _input.ReadIntZ();
                break;
            default:
                _input.Skip();
                break;
        }
    }

    public override void Write(ProtoOutput _output) {
        // A zero coordinate is omitted and comes back as zero from the field default.
        if (x != 0) _output.WriteZ(1, x);
        if (y != 0) _output.WriteZ(2, y);
    }
}
}
