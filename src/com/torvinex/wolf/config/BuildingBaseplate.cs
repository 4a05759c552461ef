/*
 * Describes a baseplate by integer width and height plus the ids of a sprite and a destroyed
 * prefab, read and written by key. The two asset properties look their id up through GameConfig on
 * first use and cache the UnityAsset, so the ids must be loaded before either property is read.
 */
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config {
	public class BuildingBaseplate : RakshaItem {
		[System.ComponentModel.DefaultValueAttribute(0)]
		public int width = 0;
		[System.ComponentModel.DefaultValueAttribute(0)]
		public int height = 0;
		[System.ComponentModel.DefaultValueAttribute("")]
		public string baseplateSprite_id = string.Empty;
		[System.ComponentModel.DefaultValueAttribute("")]
		public string destroyedPrefab_id = string.Empty;
		private UnityAsset _baseplateSprite;
		private UnityAsset _destroyedPrefab;
		
		public BuildingBaseplate() {
			
		}
		
		public BuildingBaseplate(RakshaRoot root) : base(root) {
			
		}
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1:
					width = _input.ReadIntZ();
					break;
				case 2:
					height = _input.ReadIntZ();
					break;
				case 3:
					baseplateSprite_id = _input.ReadString();
					break;
				case 4:
					destroyedPrefab_id = _input.ReadString();
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
		/// <summary>
		/// Zero sizes and empty or null ids are omitted, matching the initializers that ReadKey
		/// leaves in place for absent keys.
		/// </summary>
		override public void Write(ProtoOutput _output) {
			if(width != 0) {
				_output.WriteZ(1, width);
			}
			if(height != 0) {
				_output.WriteZ(2, height);
			}
			if(!string.IsNullOrEmpty(baseplateSprite_id)) {
				_output.Write(3, baseplateSprite_id);
			}
			if(!string.IsNullOrEmpty(destroyedPrefab_id)) {
				_output.Write(4, destroyedPrefab_id);
			}
		}
		
		[JsonIgnore]
		public UnityAsset baseplateSprite
		{
			get {
				// An empty id means no sprite: the lookup is skipped and null is returned; a
				// lookup that yields null is not cached and repeats on the next read.
				if(_baseplateSprite == null
					  && !string.IsNullOrEmpty(baseplateSprite_id)) {
					GameConfig gameConfig = GetDb<GameConfig>();
					if(gameConfig != null) {
						_baseplateSprite = gameConfig.GetUnityAssetById(baseplateSprite_id);
					}
				}
				return _baseplateSprite;
			}
		}
		
		[JsonIgnore]
		public UnityAsset destroyedPrefab
		{
			get {
				if(_destroyedPrefab == null
					  && !string.IsNullOrEmpty(destroyedPrefab_id)) {
					GameConfig gameConfig = GetDb<GameConfig>();
					if(gameConfig != null) {
						_destroyedPrefab = gameConfig.GetUnityAssetById(destroyedPrefab_id);
					}
				}
				return _destroyedPrefab;
			}
		}
	}
}
