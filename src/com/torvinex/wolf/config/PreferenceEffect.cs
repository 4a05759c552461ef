/*
 * Carries a list of preference strings under key 1.
 */
namespace com.torvinex.wolf.config {
	using com.torvinex.wolf;
    using raksha;
    using JetBrains.Annotations;
	using JsonFx.Json;
    using System.Linq;
    using UnityEngine;

public class PreferenceEffect : RakshaItem {
    public string[] preferences = new string[0];

    public PreferenceEffect() {
    }

    public PreferenceEffect(RakshaRoot root) : base(root) {
    }

    protected override void ReadKey(int _key, ProtoInput _input) {
        switch (_key) {
            case 1:
                // The array read here replaces the whole previous array; nothing is appended.
                preferences = _input.ReadStrings();
                break;
            default:
                _input.Skip();
                break;
        }
    }

    public override void Write(ProtoOutput _output) {
        // The array is written even when empty, unlike the scalar fields in the other configs.
        _output.Write(1, preferences);
    }
}
}
