/*
 * Describes an environmental effect as a VFX prefab id, an integer spawnChance and nested child
 * effects of the same type, so templates can form a tree. ReadKey and Write map these to keys 1 to
 * 3. vfxPrefab resolves the prefab id through GameConfig on first access and caches a non-null
 * result.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config {
	/// <summary>
	/// generated class for EnvironmentalEffectTemplate
	/// </summary>
	public class EnvironmentalEffectTemplate : RakshaItem {
		[DefaultValueAttribute("")]
		public string vfxPrefab_id = string.Empty;
		private UnityAsset _vfxPrefab;
		[DefaultValueAttribute(0)]
		public int spawnChance;
		public EnvironmentalEffectTemplate[] subEnvironmentalEffects = new EnvironmentalEffectTemplate[0];

		public EnvironmentalEffectTemplate() {
		}

		public EnvironmentalEffectTemplate(RakshaRoot root) : base(root) {
		}

		[JsonIgnore]
		public UnityAsset vfxPrefab {
			get {
				if (_vfxPrefab == null && !string.IsNullOrEmpty(vfxPrefab_id)) {
					var _config = GetDb<GameConfig>();
					if (_config != null) {
						_vfxPrefab = _config.GetUnityAssetById(vfxPrefab_id);
					}
				}
				return _vfxPrefab;
			}
		}

		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1: vfxPrefab_id = _input.ReadString(); break;
				case 2: spawnChance = _input.ReadIntZ(); break;
				// Each child is read through ReadObjects as a full EnvironmentalEffectTemplate, so
				// it can carry its own subEnvironmentalEffects. The tree is as deep as the data.
				case 3: subEnvironmentalEffects = (EnvironmentalEffectTemplate[])_input.ReadObjects(typeof(EnvironmentalEffectTemplate)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output) {
			if (!string.IsNullOrEmpty(vfxPrefab_id)) _output.Write(1, vfxPrefab_id);
			if (spawnChance != 0) _output.WriteZ(2, spawnChance);
			if (subEnvironmentalEffects != null) _output.Write(3, subEnvironmentalEffects);
		}
	}
}
