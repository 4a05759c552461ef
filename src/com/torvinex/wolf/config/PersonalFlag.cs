/*
 * Holds a single avatar reference stored under key 4. The avatar property resolves avatar_id
 * through the GameConfig database and keeps the first non-null result.
 */
namespace com.torvinex.wolf.config {
	using com.torvinex.wolf;
    using raksha;
    using JetBrains.Annotations;
	using System.ComponentModel;
	using JsonFx.Json;
    using System.Linq;
    using UnityEngine;

public class PersonalFlag : RakshaItem {
    [DefaultValue("")]
    public string avatar_id = string.Empty;
    [JsonIgnore]
    public AvatarTemplate avatar { get { if (_avatar == null && !string.IsNullOrEmpty(avatar_id) ) { var db = GetDb<GameConfig>(); if (db != null) _avatar = db.GetAvatarById(avatar_id); } return _avatar; } }

    public PersonalFlag() {
    }

    public PersonalFlag(RakshaRoot root) : base(root) {
    }

    protected override void ReadKey(int _key, ProtoInput _input) {
        switch (_key) {
            case 4:
                avatar_id = _input.ReadString();
                break;
            default:
                _input.Skip();
                break;
        }
    }

    public override void Write(ProtoOutput _output) {
        // An empty avatar_id is not written, and reading an entry without key 4 leaves the empty
        // default in place.
        if (!string.IsNullOrEmpty(avatar_id)) _output.Write(4, avatar_id);
    }

    private AvatarTemplate _avatar;
}
}
