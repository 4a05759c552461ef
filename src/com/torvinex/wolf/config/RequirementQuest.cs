/*
 * Adds a requirement reference to a quest and stores it in a nested block under key 10, after the
 * shared quest fields. QuestTemplate.ReadAndCreate picks this class when it finds that key.
 */
namespace com.torvinex.wolf.config {
	using com.torvinex.wolf;
    using raksha;
    using JetBrains.Annotations;
	using System.ComponentModel;
	using JsonFx.Json;
    using UnityEngine;

public class RequirementQuest : QuestTemplate {
    [DefaultValue("")]
    public string requirement_id = string.Empty;
    [JsonIgnore]
    public RequirementTemplate requirement { get { if (_requirement == null && !string.IsNullOrEmpty(requirement_id) ) { var db = GetDb<GameConfig>(); if (db != null) _requirement = db.GetRequirementById(requirement_id); } return _requirement; } }

    public RequirementQuest() {
    }

    public RequirementQuest(RakshaRoot root) : base(root) {
    }

    protected override void ReadKey(int _key, ProtoInput _input) {
        // Inside the nested block, key 1 means requirement_id, not the quest id, and any other key
        // there is passed to QuestTemplate's reader.
        if (_wbase) switch (_key) {
            case 1:
                requirement_id = _input.ReadString();
                break;
            default:
                base.ReadKey(_key, _input);
                break;
        } else if (_key == 10) {
            _wbase = true;
            _input.ReadObject(this);
            _wbase = false;
        } else base.ReadKey(_key, _input);
    }

    public override void Write(ProtoOutput _output) {
        if (!_wbase) {
            base.Write(_output);
            _wbase = true;
            // Writing this object under key 10 re-enters Write with the flag set, so only
            // requirement_id goes into the nested block.
            _output.Write(10, this);
            _wbase = false;
        } else {
            if (!string.IsNullOrEmpty(requirement_id)) _output.Write(1, requirement_id);
        }
    }

    private RequirementTemplate _requirement;
    private bool _wbase;
}
}
