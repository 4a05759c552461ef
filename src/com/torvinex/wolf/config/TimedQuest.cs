/*
 * Adds a time window, a statistic target and a difficulty to a quest, storing them in a nested
 * block under key 17 after the shared quest fields. The private _wbase flag marks when ReadKey and
 * Write are inside that block. QuestTemplate.ReadAndCreate chooses this class when it finds key
 * 17.
 */
namespace com.torvinex.wolf.config {
	using com.torvinex.wolf;
    using raksha;
    using JetBrains.Annotations;
	using System.ComponentModel;
	using JsonFx.Json;
    using UnityEngine;

public class TimedQuest : QuestTemplate {
    [DefaultValue(0.0f)]
    public ulong startTime;
    [DefaultValue(0.0f)]
    public ulong endTime;
    [DefaultValue("")]
    public string statId = string.Empty;
    [DefaultValue(0L)]
    public uint statValue;
    [DefaultValue(0L)]
    public uint difficulty;

    public TimedQuest() {
    }

    public TimedQuest(RakshaRoot root) : base(root) {
    }

    protected override void ReadKey(int _key, ProtoInput _input) {
        // Keys 1 to 5 have these meanings only inside the nested block; outside it, key 1 is the
        // quest id and is handled by QuestTemplate.
        if (_wbase) switch (_key) {
            case 1:
                startTime = _input.ReadUlong();
                break;
            case 2:
                endTime = _input.ReadUlong();
                break;
            case 3:
                statId = _input.ReadString();
                break;
            case 4:
                statValue = _input.ReadUint();
                break;
            case 5:
                difficulty = _input.ReadUint();
                break;
            default:
                base.ReadKey(_key, _input);
                break;
        } else if (_key == 17) {
            // The flag is cleared after the nested read so that later outer keys are routed to the
            // base reader again.
            _wbase = true;
            _input.ReadObject(this);
            _wbase = false;
        } else base.ReadKey(_key, _input);
    }

    public override void Write(ProtoOutput _output) {
        if (!_wbase) {
            base.Write(_output);
            _wbase = true;
            _output.Write(17, this);
            _wbase = false;
        } else {
            // Zero times and values are omitted and read back as zero.
            if (startTime != 0) _output.Write(1, startTime);
            if (endTime != 0) _output.Write(2, endTime);
            if (!string.IsNullOrEmpty(statId)) _output.Write(3, statId);
            if (statValue != 0u) _output.Write(4, statValue);
            if (difficulty != 0u) _output.Write(5, difficulty);
        }
    }

    private bool _wbase;
}
}
