/*
 * Describes a quest and converts it to and from keyed binary fields. Two subclasses are carried by
 * extra nested keys: RequirementQuest under key 10 and TimedQuest under key 17. ReadAndCreate
 * scans the fields to choose which class to build, then rewinds and reads the full record into it.
 * Write emits only the shared quest fields, and the subclasses append their own nested block
 * afterwards. Three lookup properties resolve ids against the GameConfig database on first use and
 * keep the first non-null result.
 */
namespace com.torvinex.wolf.config {
	using com.torvinex.wolf;
    using raksha;
    using JetBrains.Annotations;
	using System.ComponentModel;
	using JsonFx.Json;
    using System.Linq;
    using UnityEngine;

public class QuestTemplate : RakshaItem, DerivedRakshaItem {
    [DefaultValue("")]
    public string id = string.Empty;
    [DefaultValue("")]
    public string name = string.Empty;
    [DefaultValue("")]
    public string desc = string.Empty;
    [DefaultValue(0)]
    public int sortOrder;
    /// <summary>
    /// Reward and show-action arrays hold mixed subclasses, so they are read through the base
    /// types' ReadAndCreate factories.
    /// </summary>
    public BaseReward[] rewards = new BaseReward[0];
    [DefaultValue("")]
    public string tag = string.Empty;
    [DefaultValue(false)]
    public bool hidden;
    public BaseAction[] showActions = new BaseAction[0];
    [DefaultValue("")]
    public string icon_id = string.Empty;
    /// <summary>
    /// Uses the same lazy lookup as the other properties: it is retried while the result is null
    /// and is not refreshed if icon_id changes after a hit.
    /// </summary>
    [JsonIgnore]
    public UnityAsset icon { get { if (_icon == null && !string.IsNullOrEmpty(icon_id) ) { var db = GetDb<GameConfig>(); if (db != null) _icon = db.GetUnityAssetById(icon_id); } return _icon; } }
    [DefaultValue("")]
    public string upgradePath = string.Empty;
    public EnvironmentString[] googlePlayId = new EnvironmentString[0];
    public EnvironmentString[] gameCenterId = new EnvironmentString[0];
    public uint[] abGroups = new uint[0];
    /// <summary>
    /// The default show switch is "tutorialfinished", not empty. Write omits it only when it is
    /// null, so the default value and an empty value are still written.
    /// </summary>
    [DefaultValue("tutorialfinished")]
    public string showSwitch_id = "tutorialfinished";
    [JsonIgnore]
    public PlayerSwitch showSwitch { get { if (_showSwitch == null && !string.IsNullOrEmpty(showSwitch_id) ) { var db = GetDb<GameConfig>(); if (db != null) _showSwitch = db.GetPlayerSwitcheById(showSwitch_id); } return _showSwitch; } }
    [DefaultValue("")]
    public string showRequirement_id = string.Empty;
    [JsonIgnore]
    public RequirementTemplate showRequirement { get { if (_showRequirement == null && !string.IsNullOrEmpty(showRequirement_id) ) { var db = GetDb<GameConfig>(); if (db != null) _showRequirement = db.GetRequirementById(showRequirement_id); } return _showRequirement; } }

    public QuestTemplate() {
    }

    public QuestTemplate(RakshaRoot root) : base(root) {
    }

    protected override void ReadKey(int _key, ProtoInput _input) {
        switch (_key) {
            case 1:
                id = _input.ReadString();
                break;
            case 2:
                name = _input.ReadString();
                break;
            case 3:
                desc = _input.ReadString();
                break;
            case 4:
                sortOrder = _input.ReadIntZ();
                break;
            case 5:
                rewards = (BaseReward[])_input.ReadObjects(typeof(BaseReward), BaseReward.ReadAndCreate);
                break;
            case 6:
                tag = _input.ReadString();
                break;
            case 7:
                hidden = _input.ReadBool();
                break;
            case 8:
                showActions = (BaseAction[])_input.ReadObjects(typeof(BaseAction), BaseAction.ReadAndCreate);
                break;
            case 9:
                icon_id = _input.ReadString();
                break;
            case 10:
                // Reached for keys 10 and 17 only when no subclass override intercepts them first;
                // the nested block is then read into this same object.
                _input.ReadObject(this);
                break;
            case 11:
                upgradePath = _input.ReadString();
                break;
            case 12:
                googlePlayId = (EnvironmentString[])_input.ReadObjects(typeof(EnvironmentString));
                break;
            case 13:
                gameCenterId = (EnvironmentString[])_input.ReadObjects(typeof(EnvironmentString));
                break;
            case 14:
                abGroups = _input.ReadUints();
                break;
            case 15:
                showSwitch_id = _input.ReadString();
                break;
            case 16:
                showRequirement_id = _input.ReadString();
                break;
            case 17:
                _input.ReadObject(this);
                break;
            default:
                _input.Skip();
                break;
        }
    }

    public static QuestTemplate ReadAndCreate(ProtoInput _input) {
        // Marks the start of the record so it can be read again from the beginning once the type
        // is known.
        var item_body = _input.StartCheckPoint();
        QuestTemplate obj = null;
        // Reads headers until a type key is found or the record ends with key 0, skipping every
        // other field. For fields 1, 2, 5 and 17, it skips 1, 2 and 5 and stops on 17 with a
        // TimedQuest. If both 10 and 17 appear, whichever comes first wins.
        while (obj == null) {
            var key = _input.ReadFieldHeader();
            if (key == 0) break;
            switch (key) {
                case 10:
                    obj = new RequirementQuest();
                    break;
                case 17:
                    obj = new TimedQuest();
                    break;
                default:
                    _input.Skip();
                    break;
            }
        }
        // A record with no type key at all becomes a plain quest.
        if (obj == null) obj = new QuestTemplate();
        // Rewinding is required here; without it, the fields scanned above, such as id and name,
        // would be missing from the returned object.
        _input.RestoreCheckpoint(item_body);
        _input.ReadObject(obj);
        return obj;
    }

    public override void Write(ProtoOutput _output) {
        if (!string.IsNullOrEmpty(id)) _output.Write(1, id);
        // name and desc are compared with string.Empty rather than IsNullOrEmpty, so only an empty
        // string is omitted here.
        if (name != string.Empty) _output.Write(2, name);
        if (desc != string.Empty) _output.Write(3, desc);
        if (sortOrder != 0) _output.WriteZ(4, sortOrder);
        // Array fields are written whenever they are non-null, including when empty, and abGroups
        // below is written with no check at all.
        if (rewards != null) _output.Write(5, rewards);
        if (!string.IsNullOrEmpty(tag)) _output.Write(6, tag);
        if (hidden) _output.Write(7, hidden);
        if (showActions != null) _output.Write(8, showActions);
        if (!string.IsNullOrEmpty(icon_id)) _output.Write(9, icon_id);
        // Keys 10 and 17 are not written here; RequirementQuest and TimedQuest add them after
        // calling this method.
        if (!string.IsNullOrEmpty(upgradePath)) _output.Write(11, upgradePath);
        if (googlePlayId != null) _output.Write(12, googlePlayId);
        if (gameCenterId != null) _output.Write(13, gameCenterId);
        _output.Write(14, abGroups);
        if (showSwitch_id != null) _output.Write(15, showSwitch_id);
        if (!string.IsNullOrEmpty(showRequirement_id)) _output.Write(16, showRequirement_id);
    }

    private UnityAsset _icon;
    private PlayerSwitch _showSwitch;
    private RequirementTemplate _showRequirement;
}
}
