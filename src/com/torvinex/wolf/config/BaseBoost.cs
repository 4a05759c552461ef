/*
 * Root of the boost config hierarchy. It holds the shared fields (id, rarity, texts, and ids of
 * images and a base rarity), resolves those ids lazily through GameConfig, and reads and writes
 * them as flat fields. The subclasses BattleSetupBoost, BattleBoost and BuildingBoost each add a
 * nested message under tags 5, 6 and 7. ReadAndCreate scans for those tags to decide which class
 * to build before reading the whole record.
 */
using JsonFx.Json;
using System.ComponentModel;
using raksha;
namespace com.torvinex.wolf.config
{
	public class BaseBoost : RakshaItem, DerivedRakshaItem
	{
		[DefaultValueAttribute("")]
		public string id = string.Empty;

		[DefaultValueAttribute(0)]
		public int rarity;

		[DefaultValueAttribute("")]
		public string name = string.Empty;

		[DefaultValueAttribute("")]
		public string description = string.Empty;

		UnityAsset _image;

		[DefaultValueAttribute("")]
		public string image_id = string.Empty;

		ScalingSprite _uiImage;

		[DefaultValueAttribute("")]
		public string uiImage_id = string.Empty;

		Rarity _baseRarity;

		[DefaultValueAttribute("")]
		public string baseRarity_id = string.Empty;

		ScalingSprite _bundleImage;

		[DefaultValueAttribute("")]
		public string bundleImage_id = string.Empty;

		public BaseBoost () {}
		public BaseBoost(RakshaRoot root) : base (root) {}
		/// <summary>
		/// All four reference getters share one pattern. Each resolves its id once and caches the
		/// result, tries again while GameConfig or the lookup returns null, and keeps the cached
		/// object even if the id field later changes.
		/// </summary>
		[JsonIgnore] public UnityAsset image
		{
			get
			{
				if (_image == null && !string.IsNullOrEmpty(image_id))
				{
					GameConfig _db = GetDb<GameConfig>();
					if (_db != null)
						_image = _db.GetUnityAssetById(image_id);
				}
				return _image;
			}
		}
		[JsonIgnore] public ScalingSprite uiImage
		{
			get
			{
				if (_uiImage == null && !string.IsNullOrEmpty(uiImage_id))
				{
					GameConfig _db = GetDb<GameConfig>();
					if (_db != null)
						_uiImage = _db.GetScalingSpriteById(uiImage_id);
				}
				return _uiImage;
			}
		}
		[JsonIgnore] public Rarity baseRarity
		{
			get
			{
				if (_baseRarity == null && !string.IsNullOrEmpty(baseRarity_id))
				{
					GameConfig _db = GetDb<GameConfig>();
					if (_db != null)
						_baseRarity = _db.GetRarityById(baseRarity_id);
				}
				return _baseRarity;
			}
		}
		[JsonIgnore] public ScalingSprite bundleImage
		{
			get
			{
				if (_bundleImage == null && !string.IsNullOrEmpty(bundleImage_id))
				{
					GameConfig _db = GetDb<GameConfig>();
					if (_db != null)
						_bundleImage = _db.GetScalingSpriteById(bundleImage_id);
				}
				return _bundleImage;
			}
		}
		/// <summary>
		/// Keys 1 to 4 and 8 to 11 are this class's own fields. Keys 5 to 7 are the subclass
		/// messages, which are read into this object here so they are consumed rather than skipped.
		/// Any other key is skipped.
		/// </summary>
		protected override void ReadKey (int _key, ProtoInput _input)
		{
			switch(_key)
			{
			case 1: id = _input.ReadString(); break;
			case 2: rarity = _input.ReadIntZ(); break;
			case 3: name = _input.ReadString(); break;
			case 4: description = _input.ReadString(); break;
			case 5: _input.ReadObject(this); break;
			case 6: _input.ReadObject(this); break;
			case 7: _input.ReadObject(this); break;
			case 8: image_id = _input.ReadString(); break;
			case 9: uiImage_id = _input.ReadString(); break;
			case 10: baseRarity_id = _input.ReadString(); break;
			case 11: bundleImage_id = _input.ReadString(); break;
			default: _input.Skip(); break;
			}
		}
		/// <summary>
		/// Scans field headers from a checkpoint until one names a subclass tag or key 0 ends the
		/// record, skipping other fields. For example, keys 1, 2, 6 skip 1 and 2 and stop at 6 with
		/// a BattleBoost. The stream is then rewound and the full record, base fields included, is
		/// read into that object. With no subclass tag the result is a plain BaseBoost.
		/// </summary>
		public static BaseBoost ReadAndCreate (ProtoInput _input)
		{
			ProtoInput.CheckpointItem cp = _input.StartCheckPoint();
			BaseBoost _item = null;
			while (_item == null) {
				int _key = _input.ReadFieldHeader();
				if (_key == 0) {
					break;
				}
				switch (_key) {
				case 5: _item = new BattleSetupBoost(); break;
				case 6: _item = new BattleBoost(); break;
				case 7: _item = new BuildingBoost(); break;
				default: _input.Skip(); break;
				}
			}
			if (_item == null) {
				_item = new BaseBoost();
			}
			_input.RestoreCheckpoint(cp);
			_input.ReadObject(_item);
			return _item;
		}
		/// <summary>
		/// Fields equal to their defaults are omitted, so a reader keeps the field initialisers.
		/// Subclasses call this first and then append their own nested message.
		/// </summary>
		public override void Write(ProtoOutput _output)
		{
				if (!string.IsNullOrEmpty(id)) {
					_output.Write(1, id);
				}
				if (rarity != 0) {
					_output.WriteZ(2, rarity);
				}
				if (name != string.Empty) {
					_output.Write(3, name);
				}
				if (description != string.Empty) {
					_output.Write(4, description);
				}
				if (!string.IsNullOrEmpty(image_id)) {
					_output.Write(8, image_id);
				}
				if (!string.IsNullOrEmpty(uiImage_id)) {
					_output.Write(9, uiImage_id);
				}
				if (!string.IsNullOrEmpty(baseRarity_id)) {
					_output.Write(10, baseRarity_id);
				}
				if (!string.IsNullOrEmpty(bundleImage_id)) {
					_output.Write(11, bundleImage_id);
				}
		}
	}
}
