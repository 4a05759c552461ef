/*
 * Defines a contest: its id, name, type and currency, the ordered ContestStage list, enrolment,
 * display and war requirement references, enrolment rewards, room limits and timings, and an
 * optional type-specific ContestConfigTemplate. ReadKey fills fields from numbered keys and skips
 * unknown ones. Write emits the same keys but leaves out values equal to their defaults, which a
 * reader's field initialisers then restore. Requirement and dialog references are stored as ids,
 * resolved on first successful access through GameConfig, and cached.
 */
using raksha;
using System.ComponentModel;
using JsonFx.Json;




namespace com.torvinex.wolf.config
{
	public class ContestTemplate : RakshaItem
	{
        [DefaultValue("")]
		public string id = string.Empty;

		/// <summary>
		/// Read and written as a nested object list under key 2. The array order is the order
		/// written.
		/// </summary>
		public ContestStage[] stages = new ContestStage[0];
        [DefaultValue(ResourceType.NA)]

		public ResourceType currency;
        [DefaultValue("")]

		public string name = string.Empty;

        [DefaultValue(ContestType.ContestTypeUnknown)]
		public ContestType type;
        [DefaultValue("")]
		public string enrollRequirements_id = string.Empty;
		private RequirementTemplate _enrollRequirements;
		[JsonIgnore]
		public RequirementTemplate enrollRequirements
		{
			get
			{
				// Nothing is cached while the database or the requirement is missing, so such
				// lookups repeat on each access. A cached requirement is not refreshed if
				// enrollRequirements_id changes later.
				if ((_enrollRequirements == null) && (!string.IsNullOrEmpty(enrollRequirements_id)))
				{
					var gc = this.GetDb<GameConfig>();
					if (gc != null)
						_enrollRequirements = gc.GetRequirementById(enrollRequirements_id);
				}
				return _enrollRequirements;
			}
		}
        /// <summary>
        /// Filled by ContestConfigTemplate.ReadAndCreate, so the instance may be a subclass. The
        /// subclasses in this namespace read their own fields from a nested block. The field stays
        /// null when key 7 is absent, and then nothing is written for it.
        /// </summary>
        [DefaultValue((object)null)]
		public ContestConfigTemplate contestConfig;
        public BaseReward[] enrollRewards = new BaseReward[0];
        [DefaultValue("")]
		public string mainDialogPrefab_id = string.Empty;
		private UnityAsset _mainDialogPrefab;
		[JsonIgnore]
		public UnityAsset mainDialogPrefab
		{
			get
			{
				if ((_mainDialogPrefab == null) && (!string.IsNullOrEmpty(mainDialogPrefab_id)))
				{
					var gc = this.GetDb<GameConfig>();
					if (gc != null)
						_mainDialogPrefab = gc.GetUnityAssetById(mainDialogPrefab_id);
				}
				return _mainDialogPrefab;
			}
		}

        /// <summary>
        /// Write skips the value 1, and ReadKey keeps the initialiser's 1 when key 10 is missing,
        /// so the initialiser and the comparison in Write must change together.
        /// </summary>
        [DefaultValue(1)]
		public uint minScoreRequired = 1;
        [DefaultValue("")]
		public string displayRequirements_id = string.Empty;
		private RequirementTemplate _displayRequirements;
		[JsonIgnore]
		public RequirementTemplate displayRequirements
		{
			get
			{
				if ((_displayRequirements == null) && (!string.IsNullOrEmpty(displayRequirements_id)))
				{
					var gc = this.GetDb<GameConfig>();
					if (gc != null)
						_displayRequirements = gc.GetRequirementById(displayRequirements_id);
				}
				return _displayRequirements;
			}
		}

        /// <summary>
        /// Same pairing as minScoreRequired: 8 is both the initialiser and the value Write leaves
        /// out.
        /// </summary>
        [DefaultValue(8)]
		public uint maxParticipantsPerRoom = 8;

        /// <summary>
        /// Signed; read with ReadIntZ and written with WriteZ under key 13.
        /// </summary>
        [DefaultValue(0)]
		public int legacyRoomOpenTimeMins;
        public BaseAction[] moreInfoAction= new BaseAction[0];

        public EnvironmentSeconds[] roomOpenTimeSecs = new EnvironmentSeconds[0];
        [DefaultValue("")]
		public string warRequirements_id = string.Empty;
		private RequirementTemplate _warRequirements;
		[JsonIgnore]
		public RequirementTemplate warRequirements
		{
			get
			{
				if ((_warRequirements == null) && (!string.IsNullOrEmpty(warRequirements_id)))
				{
					var gc = this.GetDb<GameConfig>();
					if (gc != null)
						_warRequirements = gc.GetRequirementById(warRequirements_id);
				}
				return _warRequirements;
			}
		}
		
		public ContestTemplate()
		{
		}
    
        public ContestTemplate(RakshaRoot root) : base(root)
		{
		}
		
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1:
                    id = _input.ReadString();
                    break;
                case 2:
                    stages = (ContestStage[])_input.ReadObjects(typeof(ContestStage));
                    break;
                case 3:
                    currency = (ResourceType)_input.ReadUint();
                    break;
                case 4:
                    name = _input.ReadString();
                    break;
                case 5:
                    type = (ContestType)_input.ReadUint();
                    break;
                case 6:
                    enrollRequirements_id = _input.ReadString();
                    break;
                case 7:
                    // The factory, not a fixed type, decides which ContestConfigTemplate instance
                    // is created.
                    contestConfig = ContestConfigTemplate.ReadAndCreate(_input);
                    break;
                case 8:
                    enrollRewards = (BaseReward[])_input.ReadObjects(typeof(BaseReward), BaseReward.ReadAndCreate);
                    break;
                case 9:
                    mainDialogPrefab_id = _input.ReadString();
                    break;
                case 10:
                    minScoreRequired = _input.ReadUint();
                    break;
                case 11:
                    displayRequirements_id = _input.ReadString();
                    break;
                case 12:
                    maxParticipantsPerRoom = _input.ReadUint();
                    break;
                case 13:
                    legacyRoomOpenTimeMins = _input.ReadIntZ();
                    break;
                case 16:
                    moreInfoAction = (BaseAction[])_input.ReadObjects(typeof(BaseAction), BaseAction.ReadAndCreate);
                    break;
                case 17:
                    roomOpenTimeSecs = (EnvironmentSeconds[])_input.ReadObjects(typeof(EnvironmentSeconds));
                    break;
                case 18:
                    warRequirements_id = _input.ReadString();
                    break;

                // Unknown keys are skipped, so keys not in this switch are ignored on load.
                default:
                    _input.Skip();
                    break;
            }
        }
    
		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(id))
				_output.Write(1, id);
			if (stages != null)
				_output.Write(2, stages);
			if (currency != ResourceType.NA)
				_output.Write(3, (uint)currency);
			if (name != string.Empty)
				_output.Write(4, name);
			if (type != ContestType.ContestTypeUnknown)
				_output.Write(5, (uint)type);
			if (!string.IsNullOrEmpty(enrollRequirements_id))
				_output.Write(6, enrollRequirements_id);
			// The config's own Write runs here. For the subclasses in this namespace, it emits the
			// base fields and then nests its own block.
			if (contestConfig != null)
				_output.Write(7, contestConfig);
			if (enrollRewards != null)
				_output.Write(8, enrollRewards);
			if (!string.IsNullOrEmpty(mainDialogPrefab_id))
				_output.Write(9, mainDialogPrefab_id);
			if (minScoreRequired != 1)
				_output.Write(10, minScoreRequired);
			if (!string.IsNullOrEmpty(displayRequirements_id))
				_output.Write(11, displayRequirements_id);
			if (maxParticipantsPerRoom != 8)
				_output.Write(12, maxParticipantsPerRoom);
			if (legacyRoomOpenTimeMins != 0)
				_output.WriteZ(13, legacyRoomOpenTimeMins);
			if (moreInfoAction != null)
				_output.Write(16, moreInfoAction);
			if (roomOpenTimeSecs != null)
				_output.Write(17, roomOpenTimeSecs);
			if (!string.IsNullOrEmpty(warRequirements_id))
				_output.Write(18, warRequirements_id);
		}
	}
}
