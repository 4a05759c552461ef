/*
 * Links an id and a BuildingType to two prefab ids, an info prefab and an upgraded prefab,
 * serialized under keys 1 to 4. The two prefab properties turn those ids into UnityAsset objects
 * through GameConfig on first access and keep them cached.
 */
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config {
	public class BuildingInfoTemplate : RakshaItem {
		[System.ComponentModel.DefaultValueAttribute("")]
		public string id = string.Empty;
		[System.ComponentModel.DefaultValueAttribute(BuildingType.UndefinedBuildingType)]
		public BuildingType type = BuildingType.UndefinedBuildingType;
		[System.ComponentModel.DefaultValueAttribute("")]
		public string infoPrefab_id = string.Empty;
		[System.ComponentModel.DefaultValueAttribute("")]
		public string upgradedPrefab_id = string.Empty;
		private UnityAsset _infoPrefab;
		private UnityAsset _upgradedPrefab;
		
		public BuildingInfoTemplate() {
			
		}
		
		public BuildingInfoTemplate(RakshaRoot root) : base(root) {
			
		}
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1:
					id = _input.ReadString();
					break;
				case 2:
					// Type is stored as an unsigned integer and cast straight back to
					// BuildingType.
					type = (BuildingType)_input.ReadUint();
					break;
				case 3:
					infoPrefab_id = _input.ReadString();
					break;
				case 4:
					upgradedPrefab_id = _input.ReadString();
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
		override public void Write(ProtoOutput _output) {
			if(!string.IsNullOrEmpty(id)) {
				_output.Write(1, id);
			}
			// UndefinedBuildingType is the default and is left out, so a record without key 2
			// reads back as undefined.
			if(type != BuildingType.UndefinedBuildingType) {
				_output.Write(2, (uint)type);
			}
			if(!string.IsNullOrEmpty(infoPrefab_id)) {
				_output.Write(3, infoPrefab_id);
			}
			if(!string.IsNullOrEmpty(upgradedPrefab_id)) {
				_output.Write(4, upgradedPrefab_id);
			}
		}
		
		[JsonIgnore]
		public UnityAsset infoPrefab
		{
			get {
				// Nothing is looked up for an empty id, and a failed lookup is not cached, so it
				// is retried on each read.
				if(_infoPrefab == null
					  && !string.IsNullOrEmpty(infoPrefab_id)) {
					GameConfig gameConfig = GetDb<GameConfig>();
					if(gameConfig != null) {
						_infoPrefab = gameConfig.GetUnityAssetById(infoPrefab_id);
					}
				}
				return _infoPrefab;
			}
		}
		
		[JsonIgnore]
		public UnityAsset upgradedPrefab
		{
			get {
				if(_upgradedPrefab == null
					  && !string.IsNullOrEmpty(upgradedPrefab_id)) {
					GameConfig gameConfig = GetDb<GameConfig>();
					if(gameConfig != null) {
						_upgradedPrefab = gameConfig.GetUnityAssetById(upgradedPrefab_id);
					}
				}
				return _upgradedPrefab;
			}
		}
	}
}
