/*
 * Holds one PvP battle configuration entry and converts it to and from keyed binary fields.
 * ReadKey assigns one field per incoming key, and Write emits each field under the same key only
 * when it differs from its starting value. Because every field starts at that value, an entry that
 * is written and read back again ends up with the same values. The chest property resolves
 * chest_id against the GameConfig database on first use and caches the result.
 */
namespace com.torvinex.wolf.config {
	using com.torvinex.wolf;
    using raksha;
    using JetBrains.Annotations;
	using System.ComponentModel;
	using JsonFx.Json;
    using System.Linq;
    using UnityEngine;

public class PVPBattleConfig : RakshaItem {
    [DefaultValue("")]
    public string id = string.Empty;
    [DefaultValue(0L)]
    public uint castleLevel;
    [DefaultValue(0L)]
    public uint battleStage;
    [DefaultValue(0)]
    public int minGold;
    [DefaultValue(0)]
    public int platinumReward;
    [DefaultValue("")]
    public string chest_id = string.Empty;
    /// <summary>
    /// The lookup runs only while nothing is cached and chest_id is non-empty. If the database is
    /// missing or returns null, it is tried again on the next access. Once a chest is cached, later
    /// changes to chest_id do not change what this property returns.
    /// </summary>
    [JsonIgnore]
    public ClientChestTemplate chest { get { if (_chest == null && !string.IsNullOrEmpty(chest_id) ) { var db = GetDb<GameConfig>(); if (db != null) _chest = db.GetClientChestById(chest_id); } return _chest; } }
    [DefaultValue(0)]
    public int maxGold;
    [DefaultValue(false)]
    public bool ghost;
    [DefaultValue(0.0f)]
    public float winDifficulty;

    public PVPBattleConfig() {
    }

    public PVPBattleConfig(RakshaRoot root) : base(root) {
    }

    protected override void ReadKey(int _key, ProtoInput _input) {
        switch (_key) {
            case 1:
                id = _input.ReadString();
                break;
            case 2:
                castleLevel = _input.ReadUint();
                break;
            case 3:
                battleStage = _input.ReadUint();
                break;
            case 5:
                // Read with ReadIntZ to match the WriteZ calls in Write; each gold or reward field
                // must use the same encoding on both sides.
                minGold = _input.ReadIntZ();
                break;
            case 6:
                platinumReward = _input.ReadIntZ();
                break;
            case 7:
                chest_id = _input.ReadString();
                break;
            case 12:
                maxGold = _input.ReadIntZ();
                break;
            case 13:
                ghost = _input.ReadBool();
                break;
            case 14:
                winDifficulty = _input.ReadFloat();
                break;
            // Keys with no case here, such as 4 or 8, are skipped rather than rejected, so the
            // rest of the entry still loads.
            default:
                _input.Skip();
                break;
        }
    }

    public override void Write(ProtoOutput _output) {
        if (!string.IsNullOrEmpty(id)) _output.Write(1, id);
        if (castleLevel != 0u) _output.Write(2, castleLevel);
        if (battleStage != 0u) _output.Write(3, battleStage);
        if (minGold != 0) _output.WriteZ(5, minGold);
        if (platinumReward != 0) _output.WriteZ(6, platinumReward);
        if (!string.IsNullOrEmpty(chest_id)) _output.Write(7, chest_id);
        if (maxGold != 0) _output.WriteZ(12, maxGold);
        if (ghost) _output.Write(13, ghost);
        // A zero difficulty, including negative zero, is not written and reads back as zero from
        // the field default.
        if (winDifficulty != 0) _output.Write(14, winDifficulty);
    }

    private ClientChestTemplate _chest;
}
}
