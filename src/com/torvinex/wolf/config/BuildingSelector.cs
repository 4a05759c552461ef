/*
 * Bundles conditions for matching buildings: an upgrade path id, an optional level range, a tag,
 * and two three-way flags for construction and readiness to finish. It is read and written by keys
 * 1 to 5, and the upgradePath property resolves the id through GameConfig.GetUpgradePathById once
 * and caches it.
 */
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config {
	public class BuildingSelector : RakshaItem {
		[System.ComponentModel.DefaultValueAttribute("")]
		public string upgradePath_id = string.Empty;
		/// <summary>
		/// Null means no range was given; it is then neither written nor assigned on read.
		/// </summary>
		[System.ComponentModel.DefaultValueAttribute(null)]
		public IntRange levelRange = null;
		/// <summary>
		/// BooleanOrDontCare is stored as a uint; False is the default and is not written, so only
		/// the other values appear in the stream.
		/// </summary>
		[System.ComponentModel.DefaultValueAttribute(BooleanOrDontCare.False)]
		public BooleanOrDontCare underConstruction = BooleanOrDontCare.False;
		[System.ComponentModel.DefaultValueAttribute("")]
		public string tag = string.Empty;
		[System.ComponentModel.DefaultValueAttribute(BooleanOrDontCare.False)]
		public BooleanOrDontCare readyToFinish = BooleanOrDontCare.False;
		private UpgradePath _upgradePath;
		
		public BuildingSelector() {
			
		}
		
		public BuildingSelector(RakshaRoot root) : base(root) {
			
		}
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1:
					upgradePath_id = _input.ReadString();
					break;
				case 2:
					levelRange = (IntRange)_input.ReadObject(typeof(IntRange));
					break;
				case 3:
					underConstruction = (BooleanOrDontCare)_input.ReadUint();
					break;
				case 4:
					tag = _input.ReadString();
					break;
				case 5:
					readyToFinish = (BooleanOrDontCare)_input.ReadUint();
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
		override public void Write(ProtoOutput _output) {
			if(!string.IsNullOrEmpty(upgradePath_id)) {
				_output.Write(1, upgradePath_id);
			}
			if(levelRange != null) {
				_output.Write(2, levelRange);
			}
			if(underConstruction != BooleanOrDontCare.False) {
				_output.Write(3, (uint)underConstruction);
			}
			if(!string.IsNullOrEmpty(tag)) {
				_output.Write(4, tag);
			}
			if(readyToFinish != BooleanOrDontCare.False) {
				_output.Write(5, (uint)readyToFinish);
			}
		}
		
		[JsonIgnore]
		public UpgradePath upgradePath
		{
			get {
				// Returns null while upgradePath_id is empty; a failed lookup is retried on the
				// next read.
				if(_upgradePath == null
					  && !string.IsNullOrEmpty(upgradePath_id)) {
					GameConfig gameConfig = GetDb<GameConfig>();
					if(gameConfig != null) {
						_upgradePath = gameConfig.GetUpgradePathById(upgradePath_id);
					}
				}
				return _upgradePath;
			}
		}
	}
}
