/*
 * Describes a chest as the client shows it. It holds the chest's id, name, description, chest
 * string and frequency, plus the ids of an icon, UI image, prefab and display requirement. Four
 * lazy properties turn those ids into UnityAsset, ScalingSprite and RequirementTemplate records
 * from GameConfig, caching each result once a lookup succeeds. ReadKey and Write map the nine
 * fields to numbers 1 to 9, and reading skips unknown numbers.
 */
using System.Linq;
using raksha;

namespace com.torvinex.wolf.config
{
    using System.ComponentModel;
    using JsonFx.Json;
    public class ClientChestTemplate :RakshaItem
    {
            [DefaultValue("")]
            public string id = string.Empty;
            private UnityAsset _icon;
            [DefaultValue("")]
            public string icon_id = string.Empty;
            [DefaultValue("")]
            public string name = string.Empty;
            [DefaultValue("")]
            public string descr = string.Empty;
            /// <summary>
            /// Kept as a plain string; unlike the *_id fields, no property resolves it.
            /// </summary>
            [DefaultValue("")]
            public string chest = string.Empty;
            private ScalingSprite _uiImage;
            [DefaultValue("")]
            public string uiImage_id = string.Empty;
            /// <summary>
            /// Read and written as an unsigned integer. Write leaves it out when its numeric value
            /// is 0.
            /// </summary>
            [DefaultValue(ChestFrequency.Common)]
            public ChestFrequency chestFrequency;
            private UnityAsset _prefab;
            [DefaultValue("")]
            public string prefab_id = string.Empty;
            private RequirementTemplate _displayRequirement;
            [DefaultValue("")]
            public string displayRequirement_id = string.Empty;
				public ClientChestTemplate () {}
				public ClientChestTemplate (RakshaRoot root) : base(root) {}
				[JsonIgnore]
				public UnityAsset icon {
					get {
						// A null result, from an empty icon_id, a missing GameConfig or a failed
						// lookup, is not cached, so each later get tries again. uiImage, prefab
						// and displayRequirement follow the same rule.
						if (_icon == null && !string.IsNullOrEmpty (icon_id)) {
							var db = GetDb<GameConfig> ();
							if (db != null) {
								_icon = db.GetUnityAssetById (icon_id);
							}
						}
						return _icon;
					}
				}
				[JsonIgnore]
				public ScalingSprite uiImage {
					get {
						if (_uiImage == null && !string.IsNullOrEmpty (uiImage_id)) {
							var db = GetDb<GameConfig> ();
							if (db != null) {
								_uiImage = db.GetScalingSpriteById (uiImage_id);
							}
						}
						return _uiImage;
					}
				}
				[JsonIgnore]
				public UnityAsset prefab {
					get {
						if (_prefab == null && !string.IsNullOrEmpty (prefab_id)) {
							var db = GetDb<GameConfig> ();
							if (db != null) {
								_prefab = db.GetUnityAssetById (prefab_id);
							}
						}
						return _prefab;
					}
				}
				[JsonIgnore]
				public RequirementTemplate displayRequirement {
					get {
						if (_displayRequirement == null && !string.IsNullOrEmpty (displayRequirement_id)) {
							var db = GetDb<GameConfig> ();
							if (db != null) {
								_displayRequirement = db.GetRequirementById (displayRequirement_id);
							}
						}
						return _displayRequirement;
					}
				}
				protected override void ReadKey (int _key, ProtoInput _input)
				{
					switch (_key) {
					case 1:
						id = _input.ReadString ();
						break;
					case 2:
						icon_id = _input.ReadString ();
						break;
					case 3:
						name = _input.ReadString ();
						break;
					case 4:
						descr = _input.ReadString ();
						break;
					case 5:
						chest = _input.ReadString ();
						break;
					case 6:
						uiImage_id = _input.ReadString ();
						break;
					case 7:
						// The uint is cast through int to the enum, the reverse of the (uint) cast
						// in Write.
						chestFrequency = (ChestFrequency)(int)_input.ReadUint ();
						break;
					case 8:
						prefab_id = _input.ReadString ();
						break;
					case 9:
						displayRequirement_id = _input.ReadString ();
						break;
					default:
						_input.Skip ();
						break;
					}
				}
				public override void Write (ProtoOutput _output)
				{
					// Each field is written only when it differs from its empty or zero default,
					// so fields left out read back as those defaults.
					if (!string.IsNullOrEmpty (id)) {
						_output.Write (1, id);
					}
					if (!string.IsNullOrEmpty (icon_id)) {
						_output.Write (2, icon_id);
					}
					// name and descr are tested with != string.Empty, so only an exact empty
					// string is left out.
					if (name != string.Empty) {
						_output.Write (3, name);
					}
					if (descr != string.Empty) {
						_output.Write (4, descr);
					}
					if (!string.IsNullOrEmpty (chest)) {
						_output.Write (5, chest);
					}
					if (!string.IsNullOrEmpty (uiImage_id)) {
						_output.Write (6, uiImage_id);
					}
					if (chestFrequency != 0) {
						_output.Write (7, (uint)chestFrequency);
					}
					if (!string.IsNullOrEmpty (prefab_id)) {
						_output.Write (8, prefab_id);
					}
					if (!string.IsNullOrEmpty (displayRequirement_id)) {
						_output.Write (9, displayRequirement_id);
					}
				}
    }
}
