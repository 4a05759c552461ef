/*
 * Maps a dialog id to a prefab asset, serializing both strings under keys 1 and 2 and omitting
 * either when null or empty. The prefab property resolves prefab_id into a UnityAsset through the
 * GameConfig from GetDb on first access. It caches only a non-null result, so a failed lookup is
 * retried.
 */
using raksha;
using JsonFx.Json;
using System.ComponentModel;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.config
{
	public class DialogTemplate : RakshaItem {
		public DialogTemplate() {}
		public DialogTemplate(RakshaRoot root) : base(root) {}
		
		[DefaultValue("")]
		public string id = string.Empty;
		[DefaultValue("")]
		public string prefab_id = string.Empty;
		[JsonIgnore]
		public UnityAsset prefab {
			get {
				if (_prefab == null && !string.IsNullOrEmpty(prefab_id)) {
					GameConfig db = GetDb<GameConfig>();
					if (db != null) {
						_prefab = db.GetUnityAssetById(prefab_id);
					}
				}
				return _prefab;
			}
		}
		private UnityAsset _prefab;
	
		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1:
					id = _input.ReadString();
					break;
				case 2:
					prefab_id = _input.ReadString();
					break;
				default:
					_input.Skip();
					break;
			}
		}

		public override void Write(ProtoOutput _output) {
			if (!string.IsNullOrEmpty(id)) {
				_output.Write(1, id);
			}
			if (!string.IsNullOrEmpty(prefab_id)) {
				_output.Write(2, prefab_id);
			}
		}
	}
}
