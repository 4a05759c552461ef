/*
 * Holds an evolution material's configuration together with a small family of filters.
 * EvolutionMaterialTemplate reads and writes its fields by key and resolves image, sprite, rarity
 * and prefab ids through GameConfig on first access, caching each non-null result. Its
 * titansFilter is built by EvolutionTitanFilter.ReadAndCreate, which scans ahead for key 7 or 8 to
 * pick EvolutionElementTypeFilter or EvolutionTitansFilter, rewinds, and reads the whole message
 * into the chosen instance. Each subclass keeps its fields in a nested message under that key, and
 * a _wbase flag tells ReadKey and Write whether they are on the outer or the nested layer.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config {
	/// <summary>
	/// generated class for EvolutionMaterialTemplate
	/// </summary>
	public class EvolutionMaterialTemplate : RakshaItem {
		/// <summary>
		/// Unlike the other strings, id has no DefaultValue attribute, and Write sends key 1 every
		/// time, even when it is empty.
		/// </summary>
		public string id = string.Empty;
		[DefaultValueAttribute("")]
		public string name = string.Empty;
		[DefaultValueAttribute("")]
		public string uiImage_id = string.Empty;
		private UnityAsset _uiImage;
		[DefaultValueAttribute("")]
		public string uiScalingSprite_id = string.Empty;
		private ScalingSprite _uiScalingSprite;
		[DefaultValueAttribute("")]
		public string minRarity_id = string.Empty;
		private Rarity _minRarity;
		[DefaultValueAttribute("")]
		public string maxRarity_id = string.Empty;
		private Rarity _maxRarity;
		[DefaultValueAttribute(null)]
		public EvolutionTitanFilter titansFilter;
		[DefaultValueAttribute("")]
		public string description = string.Empty;
		[DefaultValueAttribute("")]
		public string evoPrefab_id = string.Empty;
		private UnityAsset _evoPrefab;
		[DefaultValueAttribute("")]
		public string largeUIImage_id = string.Empty;
		private UnityAsset _largeUIImage;

		public EvolutionMaterialTemplate() {
		}

		public EvolutionMaterialTemplate(RakshaRoot root) : base(root) {
		}

		[JsonIgnore]
		public UnityAsset uiImage {
			get {
				if (_uiImage == null && !string.IsNullOrEmpty(uiImage_id)) {
					var _config = GetDb<GameConfig>();
					if (_config != null) {
						_uiImage = _config.GetUnityAssetById(uiImage_id);
					}
				}
				return _uiImage;
			}
		}

		[JsonIgnore]
		public ScalingSprite uiScalingSprite {
			get {
				if (_uiScalingSprite == null && !string.IsNullOrEmpty(uiScalingSprite_id)) {
					var _config = GetDb<GameConfig>();
					if (_config != null) {
						_uiScalingSprite = _config.GetScalingSpriteById(uiScalingSprite_id);
					}
				}
				return _uiScalingSprite;
			}
		}

		/// <summary>
		/// minRarity and maxRarity resolve independently. Nothing here checks how the two relate.
		/// </summary>
		[JsonIgnore]
		public Rarity minRarity {
			get {
				if (_minRarity == null && !string.IsNullOrEmpty(minRarity_id)) {
					var _config = GetDb<GameConfig>();
					if (_config != null) {
						_minRarity = _config.GetRarityById(minRarity_id);
					}
				}
				return _minRarity;
			}
		}

		[JsonIgnore]
		public Rarity maxRarity {
			get {
				if (_maxRarity == null && !string.IsNullOrEmpty(maxRarity_id)) {
					var _config = GetDb<GameConfig>();
					if (_config != null) {
						_maxRarity = _config.GetRarityById(maxRarity_id);
					}
				}
				return _maxRarity;
			}
		}

		[JsonIgnore]
		public UnityAsset evoPrefab {
			get {
				if (_evoPrefab == null && !string.IsNullOrEmpty(evoPrefab_id)) {
					var _config = GetDb<GameConfig>();
					if (_config != null) {
						_evoPrefab = _config.GetUnityAssetById(evoPrefab_id);
					}
				}
				return _evoPrefab;
			}
		}

		[JsonIgnore]
		public UnityAsset largeUIImage {
			get {
				if (_largeUIImage == null && !string.IsNullOrEmpty(largeUIImage_id)) {
					var _config = GetDb<GameConfig>();
					if (_config != null) {
						_largeUIImage = _config.GetUnityAssetById(largeUIImage_id);
					}
				}
				return _largeUIImage;
			}
		}

		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1: id = _input.ReadString(); break;
				case 2: name = _input.ReadString(); break;
				case 3: uiImage_id = _input.ReadString(); break;
				case 4: uiScalingSprite_id = _input.ReadString(); break;
				case 5: minRarity_id = _input.ReadString(); break;
				case 6: maxRarity_id = _input.ReadString(); break;
				// Built by the factory, so the stored object may be either subclass or the base
				// type, depending on which key the data holds.
				case 7: titansFilter = (EvolutionTitanFilter)EvolutionTitanFilter.ReadAndCreate(_input); break;
				case 8: description = _input.ReadString(); break;
				case 9: evoPrefab_id = _input.ReadString(); break;
				case 10: largeUIImage_id = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output) {
			_output.Write(1, id);
			if (name != string.Empty) _output.Write(2, name);
			if (!string.IsNullOrEmpty(uiImage_id)) _output.Write(3, uiImage_id);
			if (!string.IsNullOrEmpty(uiScalingSprite_id)) _output.Write(4, uiScalingSprite_id);
			if (!string.IsNullOrEmpty(minRarity_id)) _output.Write(5, minRarity_id);
			if (!string.IsNullOrEmpty(maxRarity_id)) _output.Write(6, maxRarity_id);
			if (titansFilter != null) _output.Write(7, titansFilter);
			if (description != string.Empty) _output.Write(8, description);
			if (!string.IsNullOrEmpty(evoPrefab_id)) _output.Write(9, evoPrefab_id);
			if (!string.IsNullOrEmpty(largeUIImage_id)) _output.Write(10, largeUIImage_id);
		}
	}

	/// <summary>
	/// generated class for EvolutionTitanFilter
	/// </summary>
	public class EvolutionTitanFilter : RakshaItem, DerivedRakshaItem {
		public EvolutionTitanFilter() {
		}

		public EvolutionTitanFilter(RakshaRoot root) : base(root) {
		}

		/// <summary>
		/// Keys 7 and 8 carry a subclass's nested message. On a plain EvolutionTitanFilter they are
		/// consumed with ReadObject(this), whose inner keys fall to Skip, so the base type keeps
		/// none of that data.
		/// </summary>
		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 7: _input.ReadObject(this); break;
				case 8: _input.ReadObject(this); break;
				default: _input.Skip(); break;
			}
		}

		public static EvolutionTitanFilter ReadAndCreate(ProtoInput _input) {
			// Marks the current position so the headers scanned below can be read again by
			// ReadObject.
			var _checkpoint = _input.StartCheckPoint();
			EvolutionTitanFilter _item = null;
			// Reads headers until one names a subclass, skipping every other key. A header of 0
			// stops the scan; for example, a message with neither key 7 nor key 8 leaves _item
			// null and falls back to the base type.
			while (_item == null)
			{
			int _header = _input.ReadFieldHeader();
			if (_header == 0) break;
			switch (_header) {
				case 7: _item = new EvolutionElementTypeFilter(); break;
				case 8: _item = new EvolutionTitansFilter(); break;
				default: _input.Skip(); break;
			} }
			if (_item == null) {
				_item = new EvolutionTitanFilter();
			}
			// Rewinds so ReadObject sees every key from the start, including the one that chose
			// the type.
			_input.RestoreCheckpoint(_checkpoint);
			_input.ReadObject(_item);
			return _item;
		}

		/// <summary>
		/// The base type writes nothing of its own. Subclasses call this first and then add their
		/// nested key.
		/// </summary>
		public override void Write(ProtoOutput _output) {
		}
	}

	/// <summary>
	/// generated class for EvolutionTitansFilter
	/// </summary>
	public class EvolutionTitansFilter : EvolutionTitanFilter {
		/// <summary>
		/// True only while this instance reads or writes its own nested message under key 8. It
		/// routes ReadKey and Write to the inner layer and is reset afterwards.
		/// </summary>
		private bool _wbase;
		public string[] titans_id = new string[0];
		private TitanTemplate[] _titans;

		public EvolutionTitansFilter() {
		}

		public EvolutionTitansFilter(RakshaRoot root) : base(root) {
		}

		[JsonIgnore]
		public TitanTemplate[] titans {
			// Calls GetTitansList even for an empty id array. A null result is not cached and is
			// requested again on the next access.
			get {
				if (_titans == null) {
					var _config = GetDb<GameConfig>();
					if (_config != null) {
						_titans = _config.GetTitansList(titans_id);
					}
				}
				return _titans;
			}
		}

		/// <summary>
		/// On the outer layer, key 8 sets _wbase and reads the nested message into this same
		/// object, where key 1 fills titans_id. For example, outer key 8 holding inner key 1 with
		/// ids "a" and "b" sets titans_id to those two ids. Every other key goes to the base.
		/// </summary>
		protected override void ReadKey(int _key, ProtoInput _input) {
			if(_wbase) {
				switch(_key) {
				case 1: titans_id = _input.ReadStrings(); break;
				default: base.ReadKey(_key, _input); break;
				}
			}
			else if(_key == 8) {
				_wbase = true;
				_input.ReadObject(this);
				_wbase = false;
			} else {
				base.ReadKey(_key, _input);
			}
		}

		/// <summary>
		/// The first pass writes the base fields, then writes this object again under key 8 with
		/// _wbase set. The recursive call then takes the else branch and emits only titans_id as
		/// key 1.
		/// </summary>
		public override void Write(ProtoOutput _output) {
			if (!_wbase) {
				base.Write(_output);
				_wbase = true;
				_output.Write(8, this);
				_wbase = false;
			} else {
				// Written unconditionally, even when the array is empty.
				_output.Write(1, titans_id);
			}
		}
	}

	/// <summary>
	/// generated class for EvolutionElementTypeFilter
	/// </summary>
	public class EvolutionElementTypeFilter : EvolutionTitanFilter {
		/// <summary>
		/// Same role as in EvolutionTitansFilter, for the nested message under key 7.
		/// </summary>
		private bool _wbase;
		[DefaultValueAttribute(TitanElementType.TitanElementFire)]
		public TitanElementType titanElement;

		public EvolutionElementTypeFilter() {
		}

		public EvolutionElementTypeFilter(RakshaRoot root) : base(root) {
		}

		/// <summary>
		/// Mirrors EvolutionTitansFilter, but the outer key that opens the nested layer is 7 and
		/// the inner key 1 holds the element.
		/// </summary>
		protected override void ReadKey(int _key, ProtoInput _input) {
			if(_wbase) {
				switch(_key) {
				// The element travels as an unsigned integer and is cast back to TitanElementType.
				case 1: titanElement = (TitanElementType)_input.ReadUint(); break;
				default: base.ReadKey(_key, _input); break;
				}
			}
			else if(_key == 7) {
				_wbase = true;
				_input.ReadObject(this);
				_wbase = false;
			} else {
				base.ReadKey(_key, _input);
			}
		}

		/// <summary>
		/// Writes the base fields, then itself under key 7 with _wbase set, so the nested pass
		/// reaches only the element check below.
		/// </summary>
		public override void Write(ProtoOutput _output) {
			if (!_wbase) {
				base.Write(_output);
				_wbase = true;
				_output.Write(7, this);
				_wbase = false;
			} else {
				// Omitted when the enum's numeric value is 0. On read the field then keeps its
				// zero-initialized value.
				if (titanElement != 0) _output.Write(1, (uint)titanElement);
			}
		}
	}
}
