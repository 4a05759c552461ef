/*
 * Root of the reward config hierarchy. It holds common fields (weight, message, rank bounds,
 * source type and id, and image and shop chest ids) plus references resolved lazily through
 * GameConfig. Each subclass stores its fields in a nested message whose tag is listed in
 * ReadAndCreate. That method picks the class by scanning for the first such tag, then reads the
 * whole record into it.
 */
using JsonFx.Json;
using System.ComponentModel;
using raksha;
namespace com.torvinex.wolf.config
{
	public class BaseReward : RakshaItem, DerivedRakshaItem
	{
		[DefaultValueAttribute(0F)]
		public float weight;

		[DefaultValueAttribute("")]
		public string message = string.Empty;

		[DefaultValueAttribute(0)]
		public int minRank;

		/// <summary>
		/// UnknownRewardSourceType is the default, so Write omits it, and a record without field 11
		/// reads back as unknown.
		/// </summary>
		[DefaultValueAttribute(RewardSourceType.UnknownRewardSourceType)]
		public RewardSourceType sourceType;

		[DefaultValueAttribute("")]
		public string sourceId = string.Empty;

		UnityAsset _imageSmall;

		[DefaultValueAttribute("")]
		public string imageSmall_id = string.Empty;

		UnityAsset _imageLarge;

		[DefaultValueAttribute("")]
		public string imageLarge_id = string.Empty;

		ShopChestItem _sourceShopChestId;

		[DefaultValueAttribute("")]
		public string sourceShopChestId_id = string.Empty;

		[DefaultValueAttribute(0)]
		public int maxRank;

		public BaseReward () {}
		public BaseReward(RakshaRoot root) : base (root) {}
		/// <summary>
		/// Cached lookup by imageSmall_id. A null database or a null result is not cached, so the
		/// lookup repeats until it succeeds. A cached value is kept even if the id changes.
		/// </summary>
		[JsonIgnore] public UnityAsset imageSmall
		{
			get
			{
				if (_imageSmall == null && !string.IsNullOrEmpty(imageSmall_id))
				{
					GameConfig _db = GetDb<GameConfig>();
					if (_db != null)
						_imageSmall = _db.GetUnityAssetById(imageSmall_id);
				}
				return _imageSmall;
			}
		}
		[JsonIgnore] public UnityAsset imageLarge
		{
			get
			{
				if (_imageLarge == null && !string.IsNullOrEmpty(imageLarge_id))
				{
					GameConfig _db = GetDb<GameConfig>();
					if (_db != null)
						_imageLarge = _db.GetUnityAssetById(imageLarge_id);
				}
				return _imageLarge;
			}
		}
		/// <summary>
		/// Returns the ShopChestItem looked up by sourceShopChestId_id, cached after the first
		/// successful lookup.
		/// </summary>
		[JsonIgnore] public ShopChestItem sourceShopChestId
		{
			get
			{
				if (_sourceShopChestId == null && !string.IsNullOrEmpty(sourceShopChestId_id))
				{
					GameConfig _db = GetDb<GameConfig>();
					if (_db != null)
						_sourceShopChestId = _db.GetShopChestById(sourceShopChestId_id);
				}
				return _sourceShopChestId;
			}
		}
		/// <summary>
		/// Own fields use keys 1, 2, 3, 7, 11, 13 and 17 to 19. Every other listed key is a
		/// subclass tag whose nested message is read into this object so it is consumed. Those keys
		/// (4 to 6, 8 to 10, 12, 14 to 16 and 20 to 23) match the cases in ReadAndCreate.
		/// </summary>
		protected override void ReadKey (int _key, ProtoInput _input)
		{
			switch(_key)
			{
			case 1: weight = _input.ReadFloat(); break;
			case 2: message = _input.ReadString(); break;
			case 3: minRank = _input.ReadIntZ(); break;
			case 4: _input.ReadObject(this); break;
			case 5: _input.ReadObject(this); break;
			case 6: _input.ReadObject(this); break;
			case 7: maxRank = _input.ReadIntZ(); break;
			case 8: _input.ReadObject(this); break;
			case 9: _input.ReadObject(this); break;
			case 10: _input.ReadObject(this); break;
			// The enum is carried as an unsigned number, matching the uint cast in Write.
			case 11: sourceType = (RewardSourceType)_input.ReadUint(); break;
			case 12: _input.ReadObject(this); break;
			case 13: sourceId = _input.ReadString(); break;
			case 14: _input.ReadObject(this); break;
			case 15: _input.ReadObject(this); break;
			case 16: _input.ReadObject(this); break;
			case 17: imageSmall_id = _input.ReadString(); break;
			case 18: imageLarge_id = _input.ReadString(); break;
			case 19: sourceShopChestId_id = _input.ReadString(); break;
			case 20: _input.ReadObject(this); break;
			case 21: _input.ReadObject(this); break;
			case 22: _input.ReadObject(this); break;
			case 23: _input.ReadObject(this); break;
			default: _input.Skip(); break;
			}
		}
		/// <summary>
		/// Same scan as BaseBoost.ReadAndCreate: from a checkpoint, it skips fields until a
		/// subclass tag appears or key 0 ends the record. For keys 1, 3, 10 it skips 1 and 3,
		/// builds a ChestReward, rewinds, and reads all three fields into it. With no subclass tag
		/// the result is a plain BaseReward.
		/// </summary>
		public static BaseReward ReadAndCreate (ProtoInput _input)
		{
			ProtoInput.CheckpointItem cp = _input.StartCheckPoint();
			BaseReward _item = null;
			while (_item == null) {
				int _key = _input.ReadFieldHeader();
				if (_key == 0) {
					break;
				}
				switch (_key) {
				case 4: _item = new TitanLevelReward(); break;
				case 5: _item = new CurrencyReward(); break;
				case 6: _item = new BattleBoosterReward(); break;
				case 8: _item = new AllianceRoleReward(); break;
				case 9: _item = new LeagueLevelReward(); break;
				case 10: _item = new ChestReward(); break;
				case 12: _item = new PlayerNameChangeReward(); break;
				case 14: _item = new BuildingReward(); break;
				case 15: _item = new MaterialReward(); break;
				case 16: _item = new SwitchReward(); break;
				case 20: _item = new StatueReward(); break;
				case 21: _item = new EvolutionMaterialReward(); break;
				case 22: _item = new AllianceCurrencyReward(); break;
				case 23: _item = new RelicReward(); break;
				default: _input.Skip(); break;
				}
			}
			if (_item == null) {
				_item = new BaseReward();
			}
			_input.RestoreCheckpoint(cp);
			_input.ReadObject(_item);
			return _item;
		}
		/// <summary>
		/// Writes only non-default values. Subclasses call this before adding their nested message,
		/// so the base fields precede the subclass tag in the output.
		/// </summary>
		public override void Write(ProtoOutput _output)
		{
				if (weight != 0F) {
					_output.Write(1, weight);
				}
				if (!string.IsNullOrEmpty(message)) {
					_output.Write(2, message);
				}
				if (minRank != 0) {
					_output.WriteZ(3, minRank);
				}
				if (maxRank != 0) {
					_output.WriteZ(7, maxRank);
				}
				if (sourceType != RewardSourceType.UnknownRewardSourceType) {
					_output.Write(11, (uint)sourceType);
				}
				if (!string.IsNullOrEmpty(sourceId)) {
					_output.Write(13, sourceId);
				}
				if (!string.IsNullOrEmpty(imageSmall_id)) {
					_output.Write(17, imageSmall_id);
				}
				if (!string.IsNullOrEmpty(imageLarge_id)) {
					_output.Write(18, imageLarge_id);
				}
				if (!string.IsNullOrEmpty(sourceShopChestId_id)) {
					_output.Write(19, sourceShopChestId_id);
				}
		}
	}
}
