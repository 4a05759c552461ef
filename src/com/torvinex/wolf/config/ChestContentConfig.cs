/*
 * Lists the assets a chest's contents display: per-element enhance sprites, resource assets, and
 * the ids of titan, boost and evolution-material Unity assets. The ids travel in the encoding, and
 * three properties resolve them to UnityAsset records through GameConfig, caching each one once it
 * is found. ReadKey and Write pair the fields with numbers 1 to 5, and Write leaves out any field
 * still at its empty default.
 */
using System.Linq;
using raksha;

namespace com.torvinex.wolf.config
{
    using System.ComponentModel;
    using JsonFx.Json;
    public class ChestContentConfig :RakshaItem
    {
            public ElementSpriteByType[] EnhanceElementAssets = {};
            private UnityAsset _titanAsset;
            [DefaultValue("")]
            public string titanAsset_id = string.Empty;
            public ResourceAsset[] resourceAssets = {};
            private UnityAsset _boostAsset;
            [DefaultValue("")]
            public string boostAsset_id = string.Empty;
            private UnityAsset _evolutionMaterialAsset;
            [DefaultValue("")]
            public string evolutionMaterialAsset_id = string.Empty;
				public ChestContentConfig () {}
				public ChestContentConfig (RakshaRoot root) : base(root) {}
				[JsonIgnore]
				public UnityAsset titanAsset {
					get {
						// An empty id or an unavailable GameConfig yields null without caching, so
						// a later get tries again. The same holds for boostAsset and
						// evolutionMaterialAsset.
						if (_titanAsset == null && !string.IsNullOrEmpty (titanAsset_id)) {
							var db = GetDb<GameConfig> ();
							if (db != null) {
								_titanAsset = db.GetUnityAssetById (titanAsset_id);
							}
						}
						return _titanAsset;
					}
				}
				[JsonIgnore]
				public UnityAsset boostAsset {
					get {
						if (_boostAsset == null && !string.IsNullOrEmpty (boostAsset_id)) {
							var db = GetDb<GameConfig> ();
							if (db != null) {
								_boostAsset = db.GetUnityAssetById (boostAsset_id);
							}
						}
						return _boostAsset;
					}
				}
				[JsonIgnore]
				public UnityAsset evolutionMaterialAsset {
					get {
						if (_evolutionMaterialAsset == null && !string.IsNullOrEmpty (evolutionMaterialAsset_id)) {
							var db = GetDb<GameConfig> ();
							if (db != null) {
								_evolutionMaterialAsset = db.GetUnityAssetById (evolutionMaterialAsset_id);
							}
						}
						return _evolutionMaterialAsset;
					}
				}
				protected override void ReadKey (int _key, ProtoInput _input)
				{
					switch (_key) {
					case 1:
						// Each occurrence of field 1 replaces the whole array rather than
						// appending to it.
						EnhanceElementAssets = (ElementSpriteByType[])_input.ReadObjects (typeof(ElementSpriteByType));
						break;
					case 2:
						titanAsset_id = _input.ReadString ();
						break;
					case 3:
						resourceAssets = (ResourceAsset[])_input.ReadObjects (typeof(ResourceAsset));
						break;
					case 4:
						boostAsset_id = _input.ReadString ();
						break;
					case 5:
						evolutionMaterialAsset_id = _input.ReadString ();
						break;
					default:
						// Unknown field numbers are skipped, so data carrying extra fields still
						// reads.
						_input.Skip ();
						break;
					}
				}
				public override void Write (ProtoOutput _output)
				{
					// Array fields are skipped only when null, so an empty array is still written.
					if (EnhanceElementAssets != null) {
						_output.Write (1, EnhanceElementAssets);
					}
					if (!string.IsNullOrEmpty (titanAsset_id)) {
						_output.Write (2, titanAsset_id);
					}
					if (resourceAssets != null) {
						_output.Write (3, resourceAssets);
					}
					if (!string.IsNullOrEmpty (boostAsset_id)) {
						_output.Write (4, boostAsset_id);
					}
					if (!string.IsNullOrEmpty (evolutionMaterialAsset_id)) {
						_output.Write (5, evolutionMaterialAsset_id);
					}
				}
    }
}
