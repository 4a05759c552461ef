/*
 * Describes one rarity tier with text values, an optional maximum titan level range and several
 * integer indexes. ReadKey reads them by key, and Write emits them only when they differ from
 * their defaults.
 */
namespace com.torvinex.wolf.config {
	using com.torvinex.wolf;
    using raksha;
    using JetBrains.Annotations;
	using System.ComponentModel;
	using JsonFx.Json;
    using System.Linq;
    using UnityEngine;

public class Rarity : RakshaItem {
    [DefaultValue("")]
    public string id = string.Empty;
    [DefaultValue(null)]
    public IntRange maxTitanLevelRange;
    [DefaultValue("")]
    public string colour = string.Empty;
    [DefaultValue("")]
    public string name = string.Empty;
    [DefaultValue(0)]
    public int boostFrameIndex;
    [DefaultValue(0)]
    public int spellCurveIndex;
    [DefaultValue(0)]
    public int order;

    public Rarity() {
    }

    public Rarity(RakshaRoot root) : base(root) {
    }

    protected override void ReadKey(int _key, ProtoInput _input) {
        switch (_key) {
            case 1:
                id = _input.ReadString();
                break;
            case 2:
                // The range is a nested object and stays null when key 2 is absent.
                maxTitanLevelRange = (IntRange)_input.ReadObject(typeof(IntRange));
                break;
            case 3:
                colour = _input.ReadString();
                break;
            case 4:
                name = _input.ReadString();
                break;
            case 5:
                boostFrameIndex = _input.ReadIntZ();
                break;
            case 6:
                spellCurveIndex = _input.ReadIntZ();
                break;
            case 7:
                // order uses plain ReadInt and Write, while the two indexes use the Z variants.
                // Each field's read and write must keep the same encoding.
                order = _input.ReadInt();
                break;
            default:
                _input.Skip();
                break;
        }
    }

    public override void Write(ProtoOutput _output) {
        if (!string.IsNullOrEmpty(id)) _output.Write(1, id);
        if (maxTitanLevelRange != null) _output.Write(2, maxTitanLevelRange);
        if (!string.IsNullOrEmpty(colour)) _output.Write(3, colour);
        // name is compared with string.Empty, so only an empty string is skipped, while colour
        // above also skips null.
        if (name != string.Empty) _output.Write(4, name);
        if (boostFrameIndex != 0) _output.WriteZ(5, boostFrameIndex);
        if (spellCurveIndex != 0) _output.WriteZ(6, spellCurveIndex);
        if (order != 0) _output.Write(7, order);
    }
}
}
