/*
 * Describes a campaign group: its map position, display strings, requirement and asset references
 * held by id, and the CampaignNode entries it contains. It also converts the group to and from the
 * raksha keyed format. Each *_id string is resolved on first access through GetDb<GameConfig>()
 * and cached in a private field. ReadKey and Write map keys 1 to 13 onto the fields, with the
 * nodes decoded inline as nested objects rather than by id.
 */
namespace com.torvinex.wolf.config
{
	public class CampaignGroup : raksha.RakshaItem
	{
        public CampaignGroup() 
        {}
        
        public CampaignGroup(raksha.RakshaRoot root) : base(root) {}

        [System.ComponentModel.DefaultValue("")]
        public string requirements_id = string.Empty;
        private RequirementTemplate _requirements;
        [JsonFx.Json.JsonIgnore]
        public RequirementTemplate requirements { 
            get {
                // Resolved lazily from requirements_id. An empty id gives null without a lookup,
                // and a failed lookup is retried on the next access. The cached value is not
                // refreshed if requirements_id changes later.
                if (_requirements == null && !string.IsNullOrEmpty(requirements_id))
                {
                    var db = GetDb<GameConfig>();
                    if (db != null)
                    {
                        _requirements = db.GetRequirementById(requirements_id);
                    }
                }
                return _requirements;
            } 
        }
        /// <summary>
        /// Stored inline rather than by id: ReadKey decodes the nodes as nested objects under key
        /// 3, and Write emits them whenever the array is non-null.
        /// </summary>
        public CampaignNode[] campaignNodes = new CampaignNode[0];
        [System.ComponentModel.DefaultValue(0f)]
        public float mapPositionX;
        [System.ComponentModel.DefaultValue(0f)]
        public float mapPositionY;
        [System.ComponentModel.DefaultValue("")]
        public string mapViewPrefab_id = string.Empty;
        private UnityAsset _mapViewPrefab;
        [JsonFx.Json.JsonIgnore]
        public UnityAsset mapViewPrefab { 
            get {
                // mapViewPrefab, mapUiPrefab, mapImage and mapPrefab all go through
                // GetUnityAssetById but keep separate caches, so two of them with the same id
                // still make two lookups.
                if (_mapViewPrefab == null && !string.IsNullOrEmpty(mapViewPrefab_id))
                {
                    var db = GetDb<GameConfig>();
                    if (db != null)
                    {
                        _mapViewPrefab = db.GetUnityAssetById(mapViewPrefab_id);
                    }
                }
                return _mapViewPrefab;
            } 
        }
        [System.ComponentModel.DefaultValue("")]
        public string mapUiPrefab_id = string.Empty;
        private UnityAsset _mapUiPrefab;
        [JsonFx.Json.JsonIgnore]
        public UnityAsset mapUiPrefab { 
            get {
                if (_mapUiPrefab == null && !string.IsNullOrEmpty(mapUiPrefab_id))
                {
                    var db = GetDb<GameConfig>();
                    if (db != null)
                    {
                        _mapUiPrefab = db.GetUnityAssetById(mapUiPrefab_id);
                    }
                }
                return _mapUiPrefab;
            } 
        }
        [System.ComponentModel.DefaultValue("")]
        public string mapImage_id = string.Empty;
        private UnityAsset _mapImage;
        [JsonFx.Json.JsonIgnore]
        public UnityAsset mapImage { 
            get {
                if (_mapImage == null && !string.IsNullOrEmpty(mapImage_id))
                {
                    var db = GetDb<GameConfig>();
                    if (db != null)
                    {
                        _mapImage = db.GetUnityAssetById(mapImage_id);
                    }
                }
                return _mapImage;
            } 
        }
        [System.ComponentModel.DefaultValue("")]
        public string name = string.Empty;
        [System.ComponentModel.DefaultValue("")]
        public string showRequirements_id = string.Empty;
        private RequirementTemplate _showRequirements;
        [JsonFx.Json.JsonIgnore]
        public RequirementTemplate showRequirements { 
            get {
                // Uses the same requirement lookup as requirements, but with its own id and cache,
                // so the two can resolve to different entries.
                if (_showRequirements == null && !string.IsNullOrEmpty(showRequirements_id))
                {
                    var db = GetDb<GameConfig>();
                    if (db != null)
                    {
                        _showRequirements = db.GetRequirementById(showRequirements_id);
                    }
                }
                return _showRequirements;
            } 
        }
        [System.ComponentModel.DefaultValue("")]
        public string location = string.Empty;
        [System.ComponentModel.DefaultValue("")]
        public string overlayColour = string.Empty;
        [System.ComponentModel.DefaultValue("")]
        public string mapPrefab_id = string.Empty;
        private UnityAsset _mapPrefab;
        [JsonFx.Json.JsonIgnore]
        public UnityAsset mapPrefab { 
            get {
                if (_mapPrefab == null && !string.IsNullOrEmpty(mapPrefab_id))
                {
                    var db = GetDb<GameConfig>();
                    if (db != null)
                    {
                        _mapPrefab = db.GetUnityAssetById(mapPrefab_id);
                    }
                }
                return _mapPrefab;
            } 
        }
        public string id = string.Empty;
		
        /// <summary>
        /// Keys 1 to 13 each map to exactly one field with no gaps. Any other key is skipped, so
        /// its data is neither kept nor written back.
        /// </summary>
        protected override void ReadKey(int _key, raksha.ProtoInput _input)
        {
			switch (_key) {

				case 1:
				id = (_input.ReadString());
				break;
				case 2:
				requirements_id = (_input.ReadString());
				break;
				case 3:
				campaignNodes = (CampaignNode[])(_input.ReadObjects(typeof(CampaignNode)));
				break;
				case 4:
				mapPositionX = _input.ReadFloat();
				break;
				case 5:
				mapPositionY = _input.ReadFloat();
				break;
				case 6:
				mapViewPrefab_id = (_input.ReadString());
				break;
				case 7:
				mapUiPrefab_id = (_input.ReadString());
				break;
				case 8:
				mapImage_id = (_input.ReadString());
				break;
				case 9:
				name = (_input.ReadString());
				break;
				case 10:
				showRequirements_id = (_input.ReadString());
				break;
				case 11:
				location = (_input.ReadString());
				break;
				case 12:
				overlayColour = (_input.ReadString());
				break;
				case 13:
				mapPrefab_id = (_input.ReadString());
				break;
				default:
				_input.Skip();
				break;
			}

        }

        public override void Write(raksha.ProtoOutput _output)
        {
            // id goes out under key 1 even when it is empty. The other fields follow in key order
            // and are left out at their initial values: a group at mapPositionX 0 writes no key 4
            // and reads back as 0.
            _output.Write(1,  id);
            if (!string.IsNullOrEmpty(requirements_id)) { _output.Write(2,  requirements_id); }
            if (campaignNodes != null) { _output.Write(3,  (raksha.ProtoItem[])campaignNodes); }
            if (mapPositionX != 0) { _output.Write(4, mapPositionX); }
            if (mapPositionY != 0) { _output.Write(5, mapPositionY); }
            if (!string.IsNullOrEmpty(mapViewPrefab_id)) { _output.Write(6,  mapViewPrefab_id); }
            if (!string.IsNullOrEmpty(mapUiPrefab_id)) { _output.Write(7,  mapUiPrefab_id); }
            if (!string.IsNullOrEmpty(mapImage_id)) { _output.Write(8,  mapImage_id); }
            // name and location are compared directly with the empty string; an empty value is
            // omitted, just as with the IsNullOrEmpty checks around them.
            if (name != string.Empty) { _output.Write(9,  name); }
            if (!string.IsNullOrEmpty(showRequirements_id)) { _output.Write(10,  showRequirements_id); }
            if (location != string.Empty) { _output.Write(11,  location); }
            if (!string.IsNullOrEmpty(overlayColour)) { _output.Write(12,  overlayColour); }
            if (!string.IsNullOrEmpty(mapPrefab_id)) { _output.Write(13,  mapPrefab_id); }
        }
    }
}
