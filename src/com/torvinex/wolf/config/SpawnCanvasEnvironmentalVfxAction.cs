/*
 * Lists VFX prefab ids in an action, written in a nested block under key 53 after the base fields.
 * The ids are also exposed as UnityAsset objects, resolved through GameConfig on first access.
 */
namespace com.torvinex.wolf.config {
	using raksha;
	using JsonFx.Json;
	
	using com.torvinex.wolf;
	using com.torvinex.wolf.input;

	public class SpawnCanvasEnvironmentalVfxAction : BaseAction {
		
		private bool _wbase;
		
		public string[] vfxPrefabs_id = new string[0];
		private UnityAsset[] _vfxPrefabs;
		
		public SpawnCanvasEnvironmentalVfxAction() {}
		public SpawnCanvasEnvironmentalVfxAction(RakshaRoot root) : base(root) {}
		/// <summary>
		/// Unlike the single-id lookups in similar actions, this one runs even for an empty id
		/// list. The result is cached once it is non-null, so ids changed afterwards are not
		/// resolved again.
		/// </summary>
		[JsonIgnore]
		public UnityAsset[] vfxPrefabs {
			get {
				if (_vfxPrefabs == null) {
					var db = (GameConfig) GetDb<GameConfig>();
					if (db != null) _vfxPrefabs = db.GetUnityAssetsList(vfxPrefabs_id);				}
				return _vfxPrefabs;
			}
		}
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			if (_wbase) {
				switch (_key) {
					case  1: vfxPrefabs_id = (string[]) _input.ReadStrings(); break;
					default: base.ReadKey(_key, _input); break;
				}
			}else if (_key == 53) {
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
				_output.Write(53, this);
				_wbase = false;
			}else{
				// The id array is written even when it is empty.
				_output.Write(1, vfxPrefabs_id);
			}
		}
	}
}
