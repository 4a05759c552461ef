/*
 * Holds a notification's prefab reference, url, title and subtitle, read and written under keys 1
 * to 4. The prefab is stored as an id and resolved to a UnityAsset on first access through the
 * GameConfig from GetDb. The asset is cached only once the lookup returns non-null, so a failed
 * lookup is retried on the next access.
 */
using raksha;
using JsonFx.Json;
using System.ComponentModel;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.config
{
	public class DefaultNotification : RakshaItem {
		public DefaultNotification() {}
		public DefaultNotification(RakshaRoot root) : base(root) {}
		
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
		[DefaultValue("")]
		public string url = string.Empty;
		[DefaultValue("")]
		public string title = string.Empty;
		[DefaultValue("")]
		public string subtitle = string.Empty;
	
		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1:
					prefab_id = _input.ReadString();
					break;
				case 2:
					url = _input.ReadString();
					break;
				case 3:
					title = _input.ReadString();
					break;
				case 4:
					subtitle = _input.ReadString();
					break;
				default:
					_input.Skip();
					break;
			}
		}

		public override void Write(ProtoOutput _output) {
			if (!string.IsNullOrEmpty(prefab_id)) {
				_output.Write(1, prefab_id);
			}
			if (!string.IsNullOrEmpty(url)) {
				_output.Write(2, url);
			}
			// title and subtitle are skipped only when exactly empty, whereas prefab_id and url
			// are checked with IsNullOrEmpty.
			if (title != string.Empty) {
				_output.Write(3, title);
			}
			if (subtitle != string.Empty) {
				_output.Write(4, subtitle);
			}
		}
	}
}
