/*
 * Describes one stage of a contest: its id and type, HUD and UI panel assets, rewards for
 * completing the stage, an honour adjustment, perks, per-environment durations and string
 * key/value extensions. ReadKey maps each numbered key to a field and skips any other key. Write
 * emits the same keys, leaving out empty or default values for most fields. Asset and perk
 * references are kept as ids and resolved lazily through GameConfig.
 */
using raksha;
using System.ComponentModel;
using JsonFx.Json;




namespace com.torvinex.wolf.config
{
	public class ContestStage : RakshaItem
	{
        [DefaultValue("")]
		public string id = string.Empty;

        [DefaultValue(ContestStageType.ContestStageUnknown)]
		public ContestStageType type;
        
        [DefaultValue("")]
		public string canvasHudPanel_id = string.Empty;
		private UnityAsset _canvasHudPanel;
		[JsonIgnore]
		public UnityAsset canvasHudPanel
		{
			get
			{
				if ((_canvasHudPanel == null) && (!string.IsNullOrEmpty(canvasHudPanel_id)))
				{
					var gc = this.GetDb<GameConfig>();
					if (gc != null)
						_canvasHudPanel = gc.GetUnityAssetById(canvasHudPanel_id);
				}
				return _canvasHudPanel;
			}
		}
        public BaseReward[] stageSuccessfulRewards = new BaseReward[0];
        
        [DefaultValue("")]
		public string uiPanel_id = string.Empty;
		private UnityAsset _uiPanel;
		[JsonIgnore]
		public UnityAsset uiPanel
		{
			get
			{
				if ((_uiPanel == null) && (!string.IsNullOrEmpty(uiPanel_id)))
				{
					var gc = this.GetDb<GameConfig>();
					if (gc != null)
						_uiPanel = gc.GetUnityAssetById(uiPanel_id);
				}
				return _uiPanel;
			}
		}

        [DefaultValue(0)]
		public int postHonourAdjust;
        public string[] perks_id = new string[0];

		private PerkTemplate[] _perks;

		[JsonIgnore]
		public PerkTemplate[] perks
		{
			get
			{
				// Unlike the asset getters, this has no empty-id check. With an empty perks_id the
				// lookup still runs, and any non-null array it returns is cached for good. A null
				// database leaves _perks null, so the lookup is retried next time.
				if (_perks == null)
				{
					var gc = this.GetDb<GameConfig>();
					if (gc != null)
						_perks = gc.GetPerksList(perks_id);
				}
				return _perks;
			}
		}
        public EnvironmentSeconds[] envDurationSeconds = new EnvironmentSeconds[0];
        public StringKeyStringValuePair[] extensions = new StringKeyStringValuePair[0];
		
		public ContestStage()
		{
		}
    
        public ContestStage(RakshaRoot root) : base(root)
		{
		}
		
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1:
                    id = _input.ReadString();
                    break;
                case 4:
                    type = (ContestStageType)_input.ReadUint();
                    break;
                case 6:
                    canvasHudPanel_id = _input.ReadString();
                    break;
                case 7:
                    // Elements are built through BaseReward.ReadAndCreate, so each reward can be
                    // created as whatever type that factory chooses.
                    stageSuccessfulRewards = (BaseReward[])_input.ReadObjects(typeof(BaseReward), BaseReward.ReadAndCreate);
                    break;
                case 8:
                    uiPanel_id = _input.ReadString();
                    break;
                case 10:
                    // Signed value. It must be written with WriteZ, as Write does, so reading and
                    // writing use the same signed encoding.
                    postHonourAdjust = _input.ReadIntZ();
                    break;
                case 11:
                    perks_id = _input.ReadStrings();
                    break;
                case 12:
                    envDurationSeconds = (EnvironmentSeconds[])_input.ReadObjects(typeof(EnvironmentSeconds));
                    break;
                case 100:
                    extensions = (StringKeyStringValuePair[])_input.ReadObjects(typeof(StringKeyStringValuePair));
                    break;

                // Any key not listed is skipped, so data carrying extra keys still loads.
                default:
                    _input.Skip();
                    break;
            }
        }
    
		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(id))
				_output.Write(1, id);
			if (type != ContestStageType.ContestStageUnknown)
				_output.Write(4, (uint)type);
			if (!string.IsNullOrEmpty(canvasHudPanel_id))
				_output.Write(6, canvasHudPanel_id);
			if (stageSuccessfulRewards != null)
				_output.Write(7, stageSuccessfulRewards);
			if (!string.IsNullOrEmpty(uiPanel_id))
				_output.Write(8, uiPanel_id);
			if (postHonourAdjust != 0)
				_output.WriteZ(10, postHonourAdjust);
			// perks_id is written with no null or empty check, unlike the other fields.
			_output.Write(11, perks_id);
			if (envDurationSeconds != null)
				_output.Write(12, envDurationSeconds);
			if (extensions != null)
				_output.Write(100, extensions);
		}
	}
}
