/*
 * Holds one alliance role's permissions and display settings and converts them to and from a keyed
 * stream. The icon, perks and changeRoles properties resolve their id fields through GameConfig on
 * first use and cache the result. ReadKey assigns one field per key, and Write emits each
 * non-default field under the same key, carrying the two enum fields as unsigned integers.
 * changeRoles resolves to other AllianceRole objects taken from the same config.
 */
namespace com.torvinex.wolf.config
{
    using JsonFx.Json;
    using raksha;
    using System.ComponentModel;
    using UnityEngine;

    public class AllianceRole : RakshaItem
    {
        [DefaultValue("")]
        public string id = string.Empty;
        [DefaultValue(false)]
        public bool approveJoiner;
        [DefaultValue(false)]
        public bool inviteJoiner;
        [DefaultValue("")]
        public string icon_id = string.Empty;
        private UnityAsset _icon;
        [DefaultValue(0L)]
        public uint maxLimit;
        /// <summary>
        /// Holds a single id; the perks property resolves it with GetPerkById to one PerkTemplate,
        /// not a list.
        /// </summary>
        [DefaultValue("")]
        public string perks_id = string.Empty;
        private PerkTemplate _perks;
        /// <summary>
        /// Ids of other roles, which changeRoles resolves as a list through
        /// GetAllianceRoleConfigsList.
        /// </summary>
        public string[] changeRoles_id = new string[0];
        private AllianceRole[] _changeRoles;
        [DefaultValue(PerkModifierType.Unassigned)]
        public PerkModifierType perkModifierType;
        [DefaultValue(false)]
        public bool canChangeFlag;
        [DefaultValue(false)]
        public bool canChangeSettings;
        [DefaultValue(false)]
        public bool canChangeName;
        /// <summary>
        /// Has no initializer, so a new role starts at the enum's zero value. Write omits zero, and
        /// ReadKey leaves the field untouched when key 0x17 is absent, so zero round-trips as a
        /// missing key.
        /// </summary>
        [DefaultValue(AllianceRoleKingdomRaidMode.AllowOnRaidMap)]
        public AllianceRoleKingdomRaidMode kingdomRaidMode;
        [DefaultValue("")]
        public string color = string.Empty;
        [DefaultValue(0)]
        public int warRelevance;
        [DefaultValue(false)]
        public bool privateRole;

        public AllianceRole()
        {
        }

        public AllianceRole(RakshaRoot root) : base(root)
        {
        }

        [JsonIgnore]
        public UnityAsset icon
        {
            get
            {
                if ((this._icon == null) && !string.IsNullOrEmpty(this.icon_id))
                {
                    GameConfig config = base.GetDb<GameConfig>();
                    if (config != null)
                    {
                        this._icon = config.GetUnityAssetById(this.icon_id);
                    }
                }
                return this._icon;
            }
        }

        [JsonIgnore]
        public PerkTemplate perks
        {
            get
            {
                if ((this._perks == null) && !string.IsNullOrEmpty(this.perks_id))
                {
                    GameConfig config = base.GetDb<GameConfig>();
                    if (config != null)
                    {
                        this._perks = config.GetPerkById(this.perks_id);
                    }
                }
                return this._perks;
            }
        }

        /// <summary>
        /// Has no emptiness check: the lookup runs whenever the cache is null and a config is
        /// available, and an empty id list is passed to GetAllianceRoleConfigsList unchanged.
        /// </summary>
        [JsonIgnore]
        public AllianceRole[] changeRoles
        {
            get
            {
                if (this._changeRoles == null)
                {
                    GameConfig config = base.GetDb<GameConfig>();
                    if (config != null)
                    {
                        this._changeRoles = config.GetAllianceRoleConfigsList(this.changeRoles_id);
                    }
                }
                return this._changeRoles;
            }
        }

        /// <summary>
        /// Keys 2, 6 and 7 have no case here, so they go to Skip along with any other unlisted key.
        /// </summary>
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1:
                    this.id = _input.ReadString();
                    return;

                case 3:
                    this.approveJoiner = _input.ReadBool();
                    return;

                case 4:
                    this.inviteJoiner = _input.ReadBool();
                    return;

                case 5:
                    this.icon_id = _input.ReadString();
                    return;

                case 8:
                    this.maxLimit = _input.ReadUint();
                    return;

                case 9:
                    this.perks_id = _input.ReadString();
                    return;

                case 10:
                    this.changeRoles_id = _input.ReadStrings();
                    return;

                case 11:
                    // Enums travel as uint: ReadKey narrows the value to int before the cast, and
                    // Write casts back to uint. For example, a perkModifierType stored as 3 is
                    // written as 3 under key 11 and read back as the same member.
                    this.perkModifierType = (PerkModifierType) ((int) _input.ReadUint());
                    return;

                case 20:
                    this.canChangeFlag = _input.ReadBool();
                    return;

                case 0x15:
                    this.canChangeSettings = _input.ReadBool();
                    return;

                case 0x16:
                    this.canChangeName = _input.ReadBool();
                    return;

                case 0x17:
                    this.kingdomRaidMode = (AllianceRoleKingdomRaidMode) ((int) _input.ReadUint());
                    return;

                case 0x18:
                    this.color = _input.ReadString();
                    return;

                case 0x19:
                    this.warRelevance = _input.ReadIntZ();
                    return;

                case 0x1a:
                    this.privateRole = _input.ReadBool();
                    return;
            }
            _input.Skip();
        }

        /// <summary>
        /// Writes keys in ascending order, matching ReadKey. Booleans are written only when true,
        /// and warRelevance uses WriteZ to pair with ReadIntZ in ReadKey.
        /// </summary>
        public override void Write(ProtoOutput _output)
        {
            if (!string.IsNullOrEmpty(this.id))
            {
                _output.Write(1, this.id);
            }
            if (this.approveJoiner)
            {
                _output.Write(3, this.approveJoiner);
            }
            if (this.inviteJoiner)
            {
                _output.Write(4, this.inviteJoiner);
            }
            if (!string.IsNullOrEmpty(this.icon_id))
            {
                _output.Write(5, this.icon_id);
            }
            // Zero is omitted here; because the field has no initializer, a missing key also reads
            // back as 0.
            if (this.maxLimit != 0)
            {
                _output.Write(8, this.maxLimit);
            }
            if (!string.IsNullOrEmpty(this.perks_id))
            {
                _output.Write(9, this.perks_id);
            }
            _output.Write(10, this.changeRoles_id);
            if (this.perkModifierType != 0)
            {
                _output.Write(11, (uint) this.perkModifierType);
            }
            if (this.canChangeFlag)
            {
                _output.Write(20, this.canChangeFlag);
            }
            if (this.canChangeSettings)
            {
                _output.Write(0x15, this.canChangeSettings);
            }
            if (this.canChangeName)
            {
                _output.Write(0x16, this.canChangeName);
            }
            if (this.kingdomRaidMode != 0)
            {
                _output.Write(0x17, (uint) this.kingdomRaidMode);
            }
            if (!string.IsNullOrEmpty(this.color))
            {
                _output.Write(0x18, this.color);
            }
            if (this.warRelevance != 0)
            {
                _output.WriteZ(0x19, this.warRelevance);
            }
            if (this.privateRole)
            {
                _output.Write(0x1a, this.privateRole);
            }
        }
    }
}
