/*
 * Holds per-building state: a pending upgrade target and start time, last harvest time, a boost
 * and its expiry, a charge count and time, titan and statue ids, and mithril upgrade data and
 * level. Fields go to and from the stream under keys 1 to 14, with keys 3 and 5 unused; ints and
 * longs use ReadIntZ, ReadLongZ and WriteZ as matched pairs. Two properties resolve boost_id and
 * mithrilUpgradeDataId_id through GameConfig on first read and cache the result.
 */
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config {
	public class BuildingState : RakshaItem {
		[System.ComponentModel.DefaultValueAttribute("")]
		public string upgradeTargetId = string.Empty;
		/// <summary>
		/// Time fields are plain longs whose unit is not fixed here; 0 means unset and is not
		/// written.
		/// </summary>
		[System.ComponentModel.DefaultValueAttribute(0L)]
		public long upgradeStartTime = 0;
		[System.ComponentModel.DefaultValueAttribute(0L)]
		public long lastHarvestTime = 0;
		[System.ComponentModel.DefaultValueAttribute("")]
		public string boost_id = string.Empty;
		[System.ComponentModel.DefaultValueAttribute(0L)]
		public long boostExpiry = 0;
		[System.ComponentModel.DefaultValueAttribute(0)]
		public int charges = 0;
		[System.ComponentModel.DefaultValueAttribute(0L)]
		public long chargedTime = 0;
		/// <summary>
		/// titanId and statueId stay raw strings; no property in this class resolves them.
		/// </summary>
		[System.ComponentModel.DefaultValueAttribute("")]
		public string titanId = string.Empty;
		[System.ComponentModel.DefaultValueAttribute(0)]
		public int titanLevel = 0;
		[System.ComponentModel.DefaultValueAttribute("")]
		public string statueId = string.Empty;
		/// <summary>
		/// Resolved by the mithrilUpgradeDataId property; mithrilUpgradeLevel is stored separately
		/// under key 14.
		/// </summary>
		[System.ComponentModel.DefaultValueAttribute("")]
		public string mithrilUpgradeDataId_id = string.Empty;
		[System.ComponentModel.DefaultValueAttribute(0)]
		public int mithrilUpgradeLevel = 0;
		private BaseBoost _boost;
		private MithrilUpgradeData _mithrilUpgradeDataId;
		
		public BuildingState() {
			
		}
		
		public BuildingState(RakshaRoot root) : base(root) {
			
		}
		
		/// <summary>
		/// Keys 3 and 5 have no case and, like unknown keys, are skipped, so they can appear in
		/// input without effect.
		/// </summary>
		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1:
					upgradeTargetId = _input.ReadString();
					break;
				case 2:
					upgradeStartTime = _input.ReadLongZ();
					break;
				case 4:
					lastHarvestTime = _input.ReadLongZ();
					break;
				case 6:
					boost_id = _input.ReadString();
					break;
				case 7:
					boostExpiry = _input.ReadLongZ();
					break;
				case 8:
					charges = _input.ReadIntZ();
					break;
				case 9:
					chargedTime = _input.ReadLongZ();
					break;
				case 10:
					titanId = _input.ReadString();
					break;
				case 11:
					titanLevel = _input.ReadIntZ();
					break;
				case 12:
					statueId = _input.ReadString();
					break;
				case 13:
					mithrilUpgradeDataId_id = _input.ReadString();
					break;
				case 14:
					mithrilUpgradeLevel = _input.ReadIntZ();
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
		/// <summary>
		/// Every field is skipped at its default; a building with no boost writes neither key 6 nor
		/// key 7.
		/// </summary>
		override public void Write(ProtoOutput _output) {
			if(!string.IsNullOrEmpty(upgradeTargetId)) {
				_output.Write(1, upgradeTargetId);
			}
			if(upgradeStartTime != 0) {
				_output.WriteZ(2, upgradeStartTime);
			}
			if(lastHarvestTime != 0) {
				_output.WriteZ(4, lastHarvestTime);
			}
			if(!string.IsNullOrEmpty(boost_id)) {
				_output.Write(6, boost_id);
			}
			if(boostExpiry != 0) {
				_output.WriteZ(7, boostExpiry);
			}
			if(charges != 0) {
				_output.WriteZ(8, charges);
			}
			if(chargedTime != 0) {
				_output.WriteZ(9, chargedTime);
			}
			if(!string.IsNullOrEmpty(titanId)) {
				_output.Write(10, titanId);
			}
			if(titanLevel != 0) {
				_output.WriteZ(11, titanLevel);
			}
			if(!string.IsNullOrEmpty(statueId)) {
				_output.Write(12, statueId);
			}
			if(!string.IsNullOrEmpty(mithrilUpgradeDataId_id)) {
				_output.Write(13, mithrilUpgradeDataId_id);
			}
			if(mithrilUpgradeLevel != 0) {
				_output.WriteZ(14, mithrilUpgradeLevel);
			}
		}
		
		[JsonIgnore]
		public BaseBoost boost
		{
			get {
				// The boost is looked up by GetBoostById only when boost_id is set; boostExpiry is
				// not consulted here, so an expired boost still resolves.
				if(_boost == null
					  && !string.IsNullOrEmpty(boost_id)) {
					GameConfig gameConfig = GetDb<GameConfig>();
					if(gameConfig != null) {
						_boost = gameConfig.GetBoostById(boost_id);
					}
				}
				return _boost;
			}
		}
		
		[JsonIgnore]
		public MithrilUpgradeData mithrilUpgradeDataId
		{
			get {
				if(_mithrilUpgradeDataId == null
					  && !string.IsNullOrEmpty(mithrilUpgradeDataId_id)) {
					GameConfig gameConfig = GetDb<GameConfig>();
					if(gameConfig != null) {
						_mithrilUpgradeDataId = gameConfig.GetMithrilUpgradeDataById(mithrilUpgradeDataId_id);
					}
				}
				return _mithrilUpgradeDataId;
			}
		}
	}
}
