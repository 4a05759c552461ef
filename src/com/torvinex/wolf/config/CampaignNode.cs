/*
 * Holds one node of a campaign: its rewards for winning, a node type, a map position, difficulty
 * figures and an optional CampaignLevel referenced by id. It also maps these fields to raksha keys
 * for reading and writing. The campaignLevel getter resolves campaignLevel_id through
 * GetDb<GameConfig>() and caches the first non-null result. CampaignGroup reads arrays of these
 * nodes inline under its key 3.
 */
namespace com.torvinex.wolf.config
{
	public class CampaignNode : raksha.RakshaItem
	{
        public CampaignNode() 
        {}
        
        public CampaignNode(raksha.RakshaRoot root) : base(root) {}

        public BaseReward[] winRewards = new BaseReward[0];
        [System.ComponentModel.DefaultValue(CampaignNodeType.UnknownCampaignNodeType)]
        public CampaignNodeType type;
        [System.ComponentModel.DefaultValue("")]
        public string campaignLevel_id = string.Empty;
        private CampaignLevel _campaignLevel;
        [JsonFx.Json.JsonIgnore]
        public CampaignLevel campaignLevel { 
            get {
                if (_campaignLevel == null && !string.IsNullOrEmpty(campaignLevel_id))
                {
                    var db = GetDb<GameConfig>();
                    if (db != null)
                    {
                        _campaignLevel = db.GetCampaignLevelById(campaignLevel_id);
                    }
                }
                return _campaignLevel;
            } 
        }
        [System.ComponentModel.DefaultValue("")]
        public string name = string.Empty;
        [System.ComponentModel.DefaultValue(0f)]
        public float mapPositionX;
        [System.ComponentModel.DefaultValue(0f)]
        public float mapPositionY;
        [System.ComponentModel.DefaultValue(0)]
        public int difficultyPower;
        [System.ComponentModel.DefaultValue(0)]
        public int suggestedCastleLevel;
        public string id = string.Empty;
		
        protected override void ReadKey(int _key, raksha.ProtoInput _input)
        {
			switch (_key) {

				case 1:
				id = (_input.ReadString());
				break;
				case 2:
				// BaseReward.ReadAndCreate is supplied to create each reward element as it is
				// decoded, replacing the initial empty array.
				winRewards = (BaseReward[])(_input.ReadObjects(typeof(BaseReward), BaseReward.ReadAndCreate));
				break;

				case 3:
				type = (CampaignNodeType)_input.ReadUint();
				break;
				case 4:
				campaignLevel_id = (_input.ReadString());
				break;
				case 5:
				name = (_input.ReadString());
				break;
				case 6:
				mapPositionX = _input.ReadFloat();
				break;
				case 7:
				mapPositionY = _input.ReadFloat();
				break;
				case 8:
				difficultyPower = _input.ReadIntZ();
				break;
				case 9:
				suggestedCastleLevel = _input.ReadIntZ();
				break;
				default:
				_input.Skip();
				break;
			}

        }

        /// <summary>
        /// The type enum is written as a uint and omitted at UnknownCampaignNodeType. The two int
        /// fields use WriteZ to match ReadIntZ, and zero values are left out so they read back as
        /// 0.
        /// </summary>
        public override void Write(raksha.ProtoOutput _output)
        {
            _output.Write(1,  id);
            if (winRewards != null) { _output.Write(2,  (raksha.ProtoItem[])winRewards); }
            if (type != CampaignNodeType.UnknownCampaignNodeType) { _output.Write(3,  (uint) type); }
            if (!string.IsNullOrEmpty(campaignLevel_id)) { _output.Write(4,  campaignLevel_id); }
            if (name != string.Empty) { _output.Write(5,  name); }
            if (mapPositionX != 0) { _output.Write(6, mapPositionX); }
            if (mapPositionY != 0) { _output.Write(7, mapPositionY); }
            if (difficultyPower != 0) { _output.WriteZ(8,  difficultyPower); }
            if (suggestedCastleLevel != 0) { _output.WriteZ(9,  suggestedCastleLevel); }
        }
    }
}
