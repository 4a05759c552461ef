/*
 * Groups the visual assets for a building's stages (baseplate, construction, damage, death,
 * destruction, repair) as string ids plus a screen-shake setting, and moves them through the
 * stream under keys 1 to 12. Each id except id itself has a property that resolves it on first
 * read through GameConfig, nine as UnityAsset and onDamagePool as an AssetPoolConfig, caching the
 * result in a private field. An id should be set before its property is first read, since later id
 * changes do not clear the cache.
 */
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config {
	public class BuildingFxGroup : RakshaItem {
		[System.ComponentModel.DefaultValueAttribute("")]
		public string id = string.Empty;
		[System.ComponentModel.DefaultValueAttribute("")]
		public string baseplateSprite_id = string.Empty;
		[System.ComponentModel.DefaultValueAttribute("")]
		public string constructing_id = string.Empty;
		[System.ComponentModel.DefaultValueAttribute("")]
		public string onDamage_id = string.Empty;
		[System.ComponentModel.DefaultValueAttribute("")]
		public string damagedLow_id = string.Empty;
		[System.ComponentModel.DefaultValueAttribute("")]
		public string damagedHigh_id = string.Empty;
		[System.ComponentModel.DefaultValueAttribute("")]
		public string onDeath_id = string.Empty;
		[System.ComponentModel.DefaultValueAttribute("")]
		public string destroyed_id = string.Empty;
		/// <summary>
		/// AutoShake is the default, so only other shake values are stored.
		/// </summary>
		[System.ComponentModel.DefaultValueAttribute(ScreenShakeScale.AutoShake)]
		public ScreenShakeScale destroyedShake = ScreenShakeScale.AutoShake;
		[System.ComponentModel.DefaultValueAttribute("")]
		public string onConstructed_id = string.Empty;
		[System.ComponentModel.DefaultValueAttribute("")]
		public string repairing_id = string.Empty;
		[System.ComponentModel.DefaultValueAttribute("")]
		public string onDamagePool_id = string.Empty;
		/// <summary>
		/// Caches for the resolving properties; each stays null until its id is non-empty and
		/// GameConfig is reachable.
		/// </summary>
		private UnityAsset _baseplateSprite;
		private UnityAsset _constructing;
		private UnityAsset _onDamage;
		private UnityAsset _damagedLow;
		private UnityAsset _damagedHigh;
		private UnityAsset _onDeath;
		private UnityAsset _destroyed;
		private UnityAsset _onConstructed;
		private UnityAsset _repairing;
		private AssetPoolConfig _onDamagePool;
		
		public BuildingFxGroup() {
			
		}
		
		public BuildingFxGroup(RakshaRoot root) : base(root) {
			
		}
		
		/// <summary>
		/// Keys follow declaration order, with destroyedShake at 9 between destroyed_id and
		/// onConstructed_id.
		/// </summary>
		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1:
					id = _input.ReadString();
					break;
				case 2:
					baseplateSprite_id = _input.ReadString();
					break;
				case 3:
					constructing_id = _input.ReadString();
					break;
				case 4:
					onDamage_id = _input.ReadString();
					break;
				case 5:
					damagedLow_id = _input.ReadString();
					break;
				case 6:
					damagedHigh_id = _input.ReadString();
					break;
				case 7:
					onDeath_id = _input.ReadString();
					break;
				case 8:
					destroyed_id = _input.ReadString();
					break;
				case 9:
					// The enum travels as an unsigned integer; a stored 2 becomes whichever
					// ScreenShakeScale member has value 2, with no range check.
					destroyedShake = (ScreenShakeScale)_input.ReadUint();
					break;
				case 10:
					onConstructed_id = _input.ReadString();
					break;
				case 11:
					repairing_id = _input.ReadString();
					break;
				case 12:
					onDamagePool_id = _input.ReadString();
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
		/// <summary>
		/// Only non-empty ids are written; an unset id therefore reads back as the empty-string
		/// initializer.
		/// </summary>
		override public void Write(ProtoOutput _output) {
			if(!string.IsNullOrEmpty(id)) {
				_output.Write(1, id);
			}
			if(!string.IsNullOrEmpty(baseplateSprite_id)) {
				_output.Write(2, baseplateSprite_id);
			}
			if(!string.IsNullOrEmpty(constructing_id)) {
				_output.Write(3, constructing_id);
			}
			if(!string.IsNullOrEmpty(onDamage_id)) {
				_output.Write(4, onDamage_id);
			}
			if(!string.IsNullOrEmpty(damagedLow_id)) {
				_output.Write(5, damagedLow_id);
			}
			if(!string.IsNullOrEmpty(damagedHigh_id)) {
				_output.Write(6, damagedHigh_id);
			}
			if(!string.IsNullOrEmpty(onDeath_id)) {
				_output.Write(7, onDeath_id);
			}
			if(!string.IsNullOrEmpty(destroyed_id)) {
				_output.Write(8, destroyed_id);
			}
			// Cast to uint to mirror ReadUint in ReadKey; AutoShake itself is never written.
			if(destroyedShake != ScreenShakeScale.AutoShake) {
				_output.Write(9, (uint)destroyedShake);
			}
			if(!string.IsNullOrEmpty(onConstructed_id)) {
				_output.Write(10, onConstructed_id);
			}
			if(!string.IsNullOrEmpty(repairing_id)) {
				_output.Write(11, repairing_id);
			}
			if(!string.IsNullOrEmpty(onDamagePool_id)) {
				_output.Write(12, onDamagePool_id);
			}
		}
		
		[JsonIgnore]
		public UnityAsset baseplateSprite
		{
			// Resolves through GetUnityAssetById; a null GameConfig or unknown id leaves the cache
			// empty, so the lookup runs again on the next read.
			get {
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
		public UnityAsset constructing
		{
			get {
				if(_constructing == null
					  && !string.IsNullOrEmpty(constructing_id)) {
					GameConfig gameConfig = GetDb<GameConfig>();
					if(gameConfig != null) {
						_constructing = gameConfig.GetUnityAssetById(constructing_id);
					}
				}
				return _constructing;
			}
		}
		
		[JsonIgnore]
		public UnityAsset onDamage
		{
			// onDamage and onDamagePool are separate fields, so either, both or neither may be
			// set.
			get {
				if(_onDamage == null
					  && !string.IsNullOrEmpty(onDamage_id)) {
					GameConfig gameConfig = GetDb<GameConfig>();
					if(gameConfig != null) {
						_onDamage = gameConfig.GetUnityAssetById(onDamage_id);
					}
				}
				return _onDamage;
			}
		}
		
		[JsonIgnore]
		public UnityAsset damagedLow
		{
			// damagedLow and damagedHigh are two separate assets; this class does not choose
			// between them.
			get {
				if(_damagedLow == null
					  && !string.IsNullOrEmpty(damagedLow_id)) {
					GameConfig gameConfig = GetDb<GameConfig>();
					if(gameConfig != null) {
						_damagedLow = gameConfig.GetUnityAssetById(damagedLow_id);
					}
				}
				return _damagedLow;
			}
		}
		
		[JsonIgnore]
		public UnityAsset damagedHigh
		{
			get {
				if(_damagedHigh == null
					  && !string.IsNullOrEmpty(damagedHigh_id)) {
					GameConfig gameConfig = GetDb<GameConfig>();
					if(gameConfig != null) {
						_damagedHigh = gameConfig.GetUnityAssetById(damagedHigh_id);
					}
				}
				return _damagedHigh;
			}
		}
		
		[JsonIgnore]
		public UnityAsset onDeath
		{
			get {
				if(_onDeath == null
					  && !string.IsNullOrEmpty(onDeath_id)) {
					GameConfig gameConfig = GetDb<GameConfig>();
					if(gameConfig != null) {
						_onDeath = gameConfig.GetUnityAssetById(onDeath_id);
					}
				}
				return _onDeath;
			}
		}
		
		[JsonIgnore]
		public UnityAsset destroyed
		{
			get {
				if(_destroyed == null
					  && !string.IsNullOrEmpty(destroyed_id)) {
					GameConfig gameConfig = GetDb<GameConfig>();
					if(gameConfig != null) {
						_destroyed = gameConfig.GetUnityAssetById(destroyed_id);
					}
				}
				return _destroyed;
			}
		}
		
		[JsonIgnore]
		public UnityAsset onConstructed
		{
			get {
				if(_onConstructed == null
					  && !string.IsNullOrEmpty(onConstructed_id)) {
					GameConfig gameConfig = GetDb<GameConfig>();
					if(gameConfig != null) {
						_onConstructed = gameConfig.GetUnityAssetById(onConstructed_id);
					}
				}
				return _onConstructed;
			}
		}
		
		[JsonIgnore]
		public UnityAsset repairing
		{
			get {
				if(_repairing == null
					  && !string.IsNullOrEmpty(repairing_id)) {
					GameConfig gameConfig = GetDb<GameConfig>();
					if(gameConfig != null) {
						_repairing = gameConfig.GetUnityAssetById(repairing_id);
					}
				}
				return _repairing;
			}
		}
		
		[JsonIgnore]
		public AssetPoolConfig onDamagePool
		{
			// Unlike the other properties this uses GetPoolById, so onDamagePool_id names a pool
			// rather than a Unity asset.
			get {
				if(_onDamagePool == null
					  && !string.IsNullOrEmpty(onDamagePool_id)) {
					GameConfig gameConfig = GetDb<GameConfig>();
					if(gameConfig != null) {
						_onDamagePool = gameConfig.GetPoolById(onDamagePool_id);
					}
				}
				return _onDamagePool;
			}
		}
	}
}
