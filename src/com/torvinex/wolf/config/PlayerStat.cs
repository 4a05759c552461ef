/*
 * Describes one player statistic and converts it to and from keyed binary fields, writing each
 * field only when it differs from its starting value.
 */
namespace com.torvinex.wolf.config {
	using com.torvinex.wolf;
    using raksha;
    using JetBrains.Annotations;
	using System.ComponentModel;
	using JsonFx.Json;
    using System.Linq;
    using UnityEngine;

public class PlayerStat : RakshaItem {
    [DefaultValue("")]
    public string id = string.Empty;
    /// <summary>
    /// The starting value is 8, not zero, so Write omits 8 rather than 0. For example, a stored 0
    /// is written under key 2 and read back as 0, while 8 produces no key and comes back as the
    /// field's initial 8.
    /// </summary>
    [DefaultValue(8)]
    public uint daysToLive = 8u;
    [DefaultValue(false)]
    public bool availableForLeaderboardEvent;
    [DefaultValue(ResourceType.NA)]
    public ResourceType associatedResource;
    [DefaultValue(ResourceType.NA)]
    public ResourceType purchaseResource;

    public PlayerStat() {
    }

    public PlayerStat(RakshaRoot root) : base(root) {
    }

    protected override void ReadKey(int _key, ProtoInput _input) {
        switch (_key) {
            case 1:
                id = _input.ReadString();
                break;
            case 2:
                daysToLive = _input.ReadUint();
                break;
            case 3:
                availableForLeaderboardEvent = _input.ReadBool();
                break;
            case 4:
                // Enum values travel as unsigned integers, and the number read is cast to the enum
                // without any range check.
                associatedResource = (ResourceType)_input.ReadUint();
                break;
            case 5:
                purchaseResource = (ResourceType)_input.ReadUint();
                break;
            default:
                _input.Skip();
                break;
        }
    }

    public override void Write(ProtoOutput _output) {
        if (!string.IsNullOrEmpty(id)) _output.Write(1, id);
        if (daysToLive != 8u) _output.Write(2, daysToLive);
        if (availableForLeaderboardEvent) _output.Write(3, availableForLeaderboardEvent);
        // The resource fields start at the enum's zero value, which is exactly the value this
        // check leaves out.
        if ((int)associatedResource != 0) _output.Write(4, (uint)associatedResource);
        if ((int)purchaseResource != 0) _output.Write(5, (uint)purchaseResource);
    }
}
}
