/*
 * Extends a perk template with a modifier type, a value and a titan element. These are kept in a
 * nested block under key 4, while the inherited perk fields stay at the outer level.
 */
namespace com.torvinex.wolf.config {
	using com.torvinex.wolf;
    using raksha;
    using JetBrains.Annotations;
	using System.ComponentModel;
	using JsonFx.Json;
    using UnityEngine;

public class TitanValueModifierPerk : PerkTemplate {
    [DefaultValue(PerkModifierType.Unassigned)]
    public PerkModifierType perkType;
    [DefaultValue(0.0f)]
    public float value;
    [DefaultValue(TitanElementType.TitanElementWildcard)]
    public TitanElementType titanElement = TitanElementType.TitanElementWildcard;

    public TitanValueModifierPerk() {
    }

    public TitanValueModifierPerk(RakshaRoot root) : base(root) {
    }

    protected override void ReadKey(int _key, ProtoInput _input) {
        // With _wbase set, keys 1 to 3 are this perk's fields and any other key goes to
        // PerkTemplate; outside the block, only key 4 is handled here.
        if (_wbase) switch (_key) {
            case 1:
                perkType = (PerkModifierType)_input.ReadUint();
                break;
            case 2:
                value = _input.ReadFloat();
                break;
            case 3:
                titanElement = (TitanElementType)_input.ReadUint();
                break;
            default:
                base.ReadKey(_key, _input);
                break;
        } else if (_key == 4) {
            _wbase = true;
            _input.ReadObject(this);
            _wbase = false;
        } else base.ReadKey(_key, _input);
    }

    public override void Write(ProtoOutput _output) {
        if (!_wbase) {
            base.Write(_output);
            _wbase = true;
            _output.Write(4, this);
            _wbase = false;
        } else {
            if ((int)perkType != 0) _output.Write(1, (uint)perkType);
            if (value != 0) _output.Write(2, value);
            // titanElement starts as the wildcard, so only a different element is written, and
            // reading a block without key 3 keeps the wildcard.
            if (titanElement != TitanElementType.TitanElementWildcard) _output.Write(3, (uint)titanElement);
        }
    }

    private bool _wbase;
}
}
