/*
 * Describes a player switch with an id and two flags, read by key in ReadKey and emitted by Write.
 */
namespace com.torvinex.wolf.config {
	using com.torvinex.wolf;
    using raksha;
    using JetBrains.Annotations;
	using System.ComponentModel;
	using JsonFx.Json;
    using System.Linq;
    using UnityEngine;

public class PlayerSwitch : RakshaItem {
    [DefaultValue(false)]
    public bool serverAwarded;
    [DefaultValue(false)]
    public bool canBeRemoved;

    public PlayerSwitch() {
    }

    public PlayerSwitch(RakshaRoot root) : base(root) {
    }

    protected override void ReadKey(int _key, ProtoInput _input) {
        switch (_key) {
            case 1:
                id = _input.ReadString();
                break;
            case 2:
                serverAwarded = _input.ReadBool();
                break;
            case 3:
                canBeRemoved = _input.ReadBool();
                break;
            default:
                _input.Skip();
                break;
        }
    }

    public override void Write(ProtoOutput _output) {
        // Unlike the flags, id is written on every call, even when empty, so key 1 is present in
        // every written switch.
        _output.Write(1, id);
        if (serverAwarded) _output.Write(2, serverAwarded);
        if (canBeRemoved) _output.Write(3, canBeRemoved);
    }

    /// <summary>
    /// Starts as an empty string, so an entry read without key 1 still has a non-null id.
    /// </summary>
    public string id = string.Empty;
}
}
