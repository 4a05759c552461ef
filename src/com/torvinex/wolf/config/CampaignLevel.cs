/*
 * Defines one campaign level: an inline VillageLayout, world triggers, loot, battle flags, and
 * titan, canvas and quest references held by id, plus the raksha key mapping used to read and
 * write it. Getters backed by an id fetch from GetDb<GameConfig>() on first use and cache the
 * result. Several fields start at non-zero values: defenceTitansLevel 1, guestTitansLevel and
 * titanTroopLevel 10, and preRegisterViews true. Write leaves those keys out while they still hold
 * those values.
 */
namespace com.torvinex.wolf.config
{
	public class CampaignLevel : raksha.RakshaItem
	{
        public CampaignLevel() 
        {}
        
        public CampaignLevel(raksha.RakshaRoot root) : base(root) {}

        [System.ComponentModel.DefaultValue(null)]
        public VillageLayout layout;
        public WorldTrigger[] triggers = new WorldTrigger[0];
        [System.ComponentModel.DefaultValue("")]
        public string name = string.Empty;
        public Resource[] loot = new Resource[0];
        [System.ComponentModel.DefaultValue(false)]
        public bool simulateBattle;
        [System.ComponentModel.DefaultValue(false)]
        public bool userIsDefender;
        [System.ComponentModel.DefaultValue(1)]
        public uint defenceTitansLevel = 1;
        [System.ComponentModel.DefaultValue(true)]
        public bool preRegisterViews = true;
        [System.ComponentModel.DefaultValue("")]
        public string canvas_id = string.Empty;
        private CanvasConfig _canvas;
        [JsonFx.Json.JsonIgnore]
        public CanvasConfig canvas { 
            get {
                if (_canvas == null && !string.IsNullOrEmpty(canvas_id))
                {
                    var db = GetDb<GameConfig>();
                    if (db != null)
                    {
                        _canvas = db.GetCanvaseById(canvas_id);
                    }
                }
                return _canvas;
            } 
        }
        public string[] bannedTitans_id = new string[0];
        private TitanTemplate[] _bannedTitans;
        [JsonFx.Json.JsonIgnore]
        public TitanTemplate[] bannedTitans { 
            get {
                // There is no empty check: the titan list lookup runs even for an empty
                // bannedTitans_id array, and a non-null result stays cached. guestTitans below
                // works the same way.
                if (_bannedTitans == null)
                {
                    var db = GetDb<GameConfig>();
                    if (db != null)
                    {
                        _bannedTitans = db.GetTitansList(bannedTitans_id);
                    }
                }
                return _bannedTitans;
            } 
        }
        public string[] guestTitans_id = new string[0];
        private TitanTemplate[] _guestTitans;
        [JsonFx.Json.JsonIgnore]
        public TitanTemplate[] guestTitans { 
            get {
                if (_guestTitans == null)
                {
                    var db = GetDb<GameConfig>();
                    if (db != null)
                    {
                        _guestTitans = db.GetTitansList(guestTitans_id);
                    }
                }
                return _guestTitans;
            } 
        }
        [System.ComponentModel.DefaultValue(10)]
        public uint guestTitansLevel = 10;
        [System.ComponentModel.DefaultValue("")]
        public string titanTroop_id = string.Empty;
        private TitanTemplate _titanTroop;
        [JsonFx.Json.JsonIgnore]
        public TitanTemplate titanTroop { 
            get {
                if (_titanTroop == null && !string.IsNullOrEmpty(titanTroop_id))
                {
                    var db = GetDb<GameConfig>();
                    if (db != null)
                    {
                        _titanTroop = db.GetTitanById(titanTroop_id);
                    }
                }
                return _titanTroop;
            } 
        }
        [System.ComponentModel.DefaultValue(10)]
        public uint titanTroopLevel = 10;
        [System.ComponentModel.DefaultValue("")]
        public string completeQuest_id = string.Empty;
        private QuestTemplate _completeQuest;
        [JsonFx.Json.JsonIgnore]
        public QuestTemplate completeQuest { 
            get {
                if (_completeQuest == null && !string.IsNullOrEmpty(completeQuest_id))
                {
                    var db = GetDb<GameConfig>();
                    if (db != null)
                    {
                        _completeQuest = db.GetQuestById(completeQuest_id);
                    }
                }
                return _completeQuest;
            } 
        }
        public string id = string.Empty;
		
        /// <summary>
        /// Keys 3, 4 and 8 to 10 have no case and are skipped. Bools come from ReadBool and levels
        /// from ReadUint, matching the plain Write calls in Write.
        /// </summary>
        protected override void ReadKey(int _key, raksha.ProtoInput _input)
        {
			switch (_key) {

				case 1:
				id = (_input.ReadString());
				break;
				case 2:
				layout = (VillageLayout)(_input.ReadObject(typeof(VillageLayout)));
				break;
				case 5:
				triggers = (WorldTrigger[])(_input.ReadObjects(typeof(WorldTrigger)));
				break;
				case 6:
				name = (_input.ReadString());
				break;
				case 7:
				loot = (Resource[])(_input.ReadObjects(typeof(Resource)));
				break;
				case 11:
				simulateBattle = _input.ReadBool();
				break;
				case 12:
				userIsDefender = _input.ReadBool();
				break;
				case 13:
				defenceTitansLevel = _input.ReadUint();
				break;
				case 14:
				preRegisterViews = _input.ReadBool();
				break;
				case 15:
				canvas_id = (_input.ReadString());
				break;
				case 16:
				bannedTitans_id = (_input.ReadStrings());
				break;
				case 17:
				guestTitans_id = (_input.ReadStrings());
				break;
				case 18:
				guestTitansLevel = _input.ReadUint();
				break;
				case 19:
				titanTroop_id = (_input.ReadString());
				break;
				case 20:
				titanTroopLevel = _input.ReadUint();
				break;
				case 21:
				completeQuest_id = (_input.ReadString());
				break;
				default:
				_input.Skip();
				break;
			}

        }

        public override void Write(raksha.ProtoOutput _output)
        {
            _output.Write(1,  id);
            {if (layout != null) { _output.Write(2,  layout); }}
            if (triggers != null) { _output.Write(5,  (raksha.ProtoItem[])triggers); }
            if (!string.IsNullOrEmpty(name)) { _output.Write(6,  name); }
            if (loot != null) { _output.Write(7,  (raksha.ProtoItem[])loot); }
            // Bools are written only when they differ from their initial values. simulateBattle
            // and userIsDefender are written only when true and preRegisterViews only when false,
            // so a level that turns pre-registration off writes key 14 as false.
            if (simulateBattle) { _output.Write(11,  simulateBattle); }
            if (userIsDefender) { _output.Write(12,  userIsDefender); }
            if (defenceTitansLevel != 1) { _output.Write(13,  defenceTitansLevel); }
            if (!preRegisterViews) { _output.Write(14,  preRegisterViews); }
            if (!string.IsNullOrEmpty(canvas_id)) { _output.Write(15,  canvas_id); }
            // Both titan id arrays are written without a check, so keys 16 and 17 appear even when
            // empty.
            _output.Write(16,  bannedTitans_id);
            _output.Write(17,  guestTitans_id);
            // With guestTitansLevel at 10, nothing is written for key 18 and a reader keeps its
            // initial 10. A level of 12 is written and read back as 12.
            if (guestTitansLevel != 10) { _output.Write(18,  guestTitansLevel); }
            if (!string.IsNullOrEmpty(titanTroop_id)) { _output.Write(19,  titanTroop_id); }
            if (titanTroopLevel != 10) { _output.Write(20,  titanTroopLevel); }
            if (!string.IsNullOrEmpty(completeQuest_id)) { _output.Write(21,  completeQuest_id); }
        }
    }
}
