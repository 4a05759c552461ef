/*
 * Configures a prompt: a prefab and a titan referenced by id, text strings, follow-up actions in
 * onClosed, flags, offsets and viewport values. These travel in a nested block under key 12 after
 * the base action's keys, with _wbase deciding whether a key belongs to that block or to the base.
 * The prefab and titan properties turn their ids into objects through the GameConfig database only
 * when first read.
 */
namespace com.torvinex.wolf.config {
	using System.ComponentModel;
	
	using raksha;
	using JsonFx.Json;
	
	using com.torvinex.wolf;
	using com.torvinex.wolf.input;

	public class PromptAction : BaseAction {
		
		private bool _wbase;
		
		[DefaultValue("")]
		public string prefab_id = string.Empty;
		[DefaultValue(false)]
		public bool tappable;
		public ActionItem[] onClosed = new ActionItem[0];
		public string[] strings = new string[0];
		[DefaultValue("")]
		public string titan_id = string.Empty;
		[DefaultValue(false)]
		public bool pause;
		[DefaultValue(0.0f)]
		public float offsetX;
		[DefaultValue(0.0f)]
		public float offsetY;
		[DefaultValue(false)]
		public bool once;
		[DefaultValue(0.0f)]
		public float viewportX;
		[DefaultValue(0.0f)]
		public float viewportY;
		private UnityAsset _prefab;
		private TitanTemplate _titan;
		
		public PromptAction() {}
		public PromptAction(RakshaRoot root) : base(root) {}
		/// <summary>
		/// Looks up the asset only when nothing is cached and prefab_id is non-empty. A null
		/// database or a failed lookup leaves the cache null, so the next call tries again, while a
		/// found asset stays cached even if prefab_id later changes. JsonIgnore keeps it out of
		/// JSON, so only the id is stored.
		/// </summary>
		[JsonIgnore]
		public UnityAsset prefab {
			get {
				if (_prefab == null) {
					if (!string.IsNullOrEmpty(prefab_id)) {
						var db = (GameConfig) GetDb<GameConfig>();
						if (db != null) _prefab = db.GetUnityAssetById(prefab_id);					}
				}
				return _prefab;
			}
		}
		/// <summary>
		/// Same lazy, retrying lookup as prefab, keyed by titan_id.
		/// </summary>
		[JsonIgnore]
		public TitanTemplate titan {
			get {
				if (_titan == null) {
					if (!string.IsNullOrEmpty(titan_id)) {
						var db = (GameConfig) GetDb<GameConfig>();
						if (db != null) _titan = db.GetTitanById(titan_id);					}
				}
				return _titan;
			}
		}
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			if (_wbase) {
				// Inside the block, key 12 is viewportY; outside it, key 12 opens the block, so
				// the flag is what keeps the two meanings apart.
				switch (_key) {
					case  1: prefab_id = _input.ReadString(); break;
					case  2: tappable = _input.ReadBool(); break;
					case  3: onClosed = (ActionItem[]) _input.ReadObjects(typeof(ActionItem)); break;
					case  4: strings = (string[]) _input.ReadStrings(); break;
					case  5: titan_id = _input.ReadString(); break;
					case  6: pause = _input.ReadBool(); break;
					case  8: offsetX = _input.ReadFloat(); break;
					case  9: offsetY = _input.ReadFloat(); break;
					case 10: once = _input.ReadBool(); break;
					case 11: viewportX = _input.ReadFloat(); break;
					case 12: viewportY = _input.ReadFloat(); break;
					default: base.ReadKey(_key, _input); break;
				}
			}else if (_key == 12) {
				// read base type
				_wbase = true;
				_input.ReadObject(this);
				_wbase = false;
			}else{
				base.ReadKey(_key, _input);
			}
		}
		
		public override void Write(ProtoOutput _output) {
			if (!_wbase) {
				// write base type
				base.Write(_output);
				_wbase = true;
				_output.Write(12, this);
				_wbase = false;
			}else{
				if (!string.IsNullOrEmpty(prefab_id)) _output.Write(1, prefab_id);
				if (tappable) _output.Write(2, tappable);
				if (onClosed != null) _output.Write(3, onClosed);
				// strings is written even when empty, unlike the other fields, which are skipped
				// at their defaults.
				_output.Write(4, strings);
				if (!string.IsNullOrEmpty(titan_id)) _output.Write(5, titan_id);
				if (pause) _output.Write(6, pause);
				if (offsetX != 0.0f) _output.Write(8, offsetX);
				if (offsetY != 0.0f) _output.Write(9, offsetY);
				if (once) _output.Write(10, once);
				if (viewportX != 0.0f) _output.Write(11, viewportX);
				if (viewportY != 0.0f) _output.Write(12, viewportY);
			}
		}
	}
}
