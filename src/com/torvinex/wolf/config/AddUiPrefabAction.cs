/*
 * Config action holding an id and a prefab id, with the prefab resolved lazily through GameConfig.
 * Its own fields are serialised in a nested message under tag 27, after the BaseAction fields.
 */
using JsonFx.Json;
using System.ComponentModel;
using raksha;
namespace com.torvinex.wolf.config
{
	public class AddUiPrefabAction : BaseAction, DerivedRakshaItem
	{
		UnityAsset _prefab;

		[DefaultValueAttribute("")]
		public string id = string.Empty;

		[DefaultValueAttribute("")]
		public string prefab_id = string.Empty;

		public AddUiPrefabAction () {}
		public AddUiPrefabAction(RakshaRoot root) : base (root) {}
		/// <summary>
		/// Looks the asset up once and caches it. If GetDb or the lookup returns null, later calls
		/// try again. Once a value is cached, changing prefab_id does not refresh it.
		/// </summary>
		[JsonIgnore] public UnityAsset prefab
		{
			get
			{
				if (_prefab == null && !string.IsNullOrEmpty(prefab_id))
				{
					GameConfig _db = GetDb<GameConfig>();
					if (_db != null)
						_prefab = _db.GetUnityAssetById(prefab_id);
				}
				return _prefab;
			}
		}
		bool _wbase = false;
		protected override void ReadKey (int _key, ProtoInput _input)
		{
			if (_wbase) {
				switch(_key)
				{
				case 1: id = _input.ReadString(); break;
				case 2: prefab_id = _input.ReadString(); break;
				default: base.ReadKey(_key, _input); break;
				}
			} else if (_key == 27) {
				_wbase = true;
				_input.ReadObject(this);
				_wbase = false;
			} else {
				base.ReadKey(_key, _input);
			}
		}
		public override void Write(ProtoOutput _output)
		{
			if (_wbase == false) {
				base.Write(_output);
				_wbase = true;
				_output.Write(27, this);
				_wbase = false;
			} else {
				if (!string.IsNullOrEmpty(id)) {
					_output.Write(1, id);
				}
				if (!string.IsNullOrEmpty(prefab_id)) {
					_output.Write(2, prefab_id);
				}
			}
		}
	}
}
