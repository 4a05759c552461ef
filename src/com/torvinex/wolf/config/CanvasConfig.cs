/*
 * Describes a canvas setup: a prefab and a camera shader referenced by asset id, plus inline
 * arrays of environmental effects, shader colours and themed canvases. It also converts the setup
 * to and from the raksha keyed format. The two asset getters call GetUnityAssetById on first use
 * and cache the result, and an empty id gives null with no lookup. CampaignLevel refers to a
 * CanvasConfig through its canvas_id.
 */
namespace com.torvinex.wolf.config
{
	public class CanvasConfig : raksha.RakshaItem
	{
        public CanvasConfig() 
        {}
        
        public CanvasConfig(raksha.RakshaRoot root) : base(root) {}

        [System.ComponentModel.DefaultValue("")]
        public string prefab_id = string.Empty;
        private UnityAsset _prefab;
        [JsonFx.Json.JsonIgnore]
        public UnityAsset prefab { 
            get {
                if (_prefab == null && !string.IsNullOrEmpty(prefab_id))
                {
                    var db = GetDb<GameConfig>();
                    if (db != null)
                    {
                        _prefab = db.GetUnityAssetById(prefab_id);
                    }
                }
                return _prefab;
            } 
        }
        public EnvironmentalEffectTemplate[] environmentalEffects = new EnvironmentalEffectTemplate[0];
        [System.ComponentModel.DefaultValue("")]
        public string cameraShader_id = string.Empty;
        private UnityAsset _cameraShader;
        [JsonFx.Json.JsonIgnore]
        public UnityAsset cameraShader { 
            get {
                if (_cameraShader == null && !string.IsNullOrEmpty(cameraShader_id))
                {
                    var db = GetDb<GameConfig>();
                    if (db != null)
                    {
                        _cameraShader = db.GetUnityAssetById(cameraShader_id);
                    }
                }
                return _cameraShader;
            } 
        }
        public ColorValue[] shaderColors = new ColorValue[0];
        public ThemedCanvasConfig[] themedCanvases = new ThemedCanvasConfig[0];
        public string id = string.Empty;
		
        /// <summary>
        /// Keys 1 to 6 map one to one onto the fields. Each array key replaces the initial empty
        /// array with the decoded nested objects, and any other key is skipped.
        /// </summary>
        protected override void ReadKey(int _key, raksha.ProtoInput _input)
        {
			switch (_key) {

				case 1:
				id = (_input.ReadString());
				break;
				case 2:
				prefab_id = (_input.ReadString());
				break;
				case 3:
				environmentalEffects = (EnvironmentalEffectTemplate[])(_input.ReadObjects(typeof(EnvironmentalEffectTemplate)));
				break;
				case 4:
				cameraShader_id = (_input.ReadString());
				break;
				case 5:
				shaderColors = (ColorValue[])(_input.ReadObjects(typeof(ColorValue)));
				break;
				case 6:
				themedCanvases = (ThemedCanvasConfig[])(_input.ReadObjects(typeof(ThemedCanvasConfig)));
				break;
				default:
				_input.Skip();
				break;
			}

        }

        /// <summary>
        /// Asset ids are omitted when empty, while the three arrays are written whenever they are
        /// non-null, including when empty.
        /// </summary>
        public override void Write(raksha.ProtoOutput _output)
        {
            _output.Write(1,  id);
            if (!string.IsNullOrEmpty(prefab_id)) { _output.Write(2,  prefab_id); }
            if (environmentalEffects != null) { _output.Write(3,  (raksha.ProtoItem[])environmentalEffects); }
            if (!string.IsNullOrEmpty(cameraShader_id)) { _output.Write(4,  cameraShader_id); }
            if (shaderColors != null) { _output.Write(5,  (raksha.ProtoItem[])shaderColors); }
            if (themedCanvases != null) { _output.Write(6,  (raksha.ProtoItem[])themedCanvases); }
        }
    }
}
