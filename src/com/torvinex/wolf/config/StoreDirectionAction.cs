/*
 * Points at a building and a requirement by id. Both ids travel in a nested block under key 50
 * after the base action's fields. The building and requirement properties turn the ids into
 * templates through GameConfig, and each caches its own result separately.
 */
namespace com.torvinex.wolf.config {
	using System.ComponentModel;
	
	using raksha;
	using JsonFx.Json;
	
	using com.torvinex.wolf;
	using com.torvinex.wolf.input;

	public class StoreDirectionAction : BaseAction {
		
		private bool _wbase;
		
		[DefaultValue("")]
		public string building_id = string.Empty;
		[DefaultValue("")]
		public string requirement_id = string.Empty;
		private BuildingTemplate _building;
		private RequirementTemplate _requirement;
		
		public StoreDirectionAction() {}
		public StoreDirectionAction(RakshaRoot root) : base(root) {}
		/// <summary>
		/// Looks up only when nothing is cached and building_id is non-empty. If the database is
		/// missing or the lookup returns null, the next call tries again, and a found template is
		/// kept even if building_id changes.
		/// </summary>
		[JsonIgnore]
		public BuildingTemplate building {
			get {
				if (_building == null) {
					if (!string.IsNullOrEmpty(building_id)) {
						var db = (GameConfig) GetDb<GameConfig>();
						if (db != null) _building = db.GetBuildingById(building_id);					}
				}
				return _building;
			}
		}
		/// <summary>
		/// Same retrying, caching lookup as building, using requirement_id.
		/// </summary>
		[JsonIgnore]
		public RequirementTemplate requirement {
			get {
				if (_requirement == null) {
					if (!string.IsNullOrEmpty(requirement_id)) {
						var db = (GameConfig) GetDb<GameConfig>();
						if (db != null) _requirement = db.GetRequirementById(requirement_id);					}
				}
				return _requirement;
			}
		}
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			if (_wbase) {
				switch (_key) {
					case  1: building_id = _input.ReadString(); break;
					case  2: requirement_id = _input.ReadString(); break;
					default: base.ReadKey(_key, _input); break;
				}
			}else if (_key == 50) {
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
				_output.Write(50, this);
				_wbase = false;
			}else{
				// Empty ids are omitted and read back as empty strings.
				if (!string.IsNullOrEmpty(building_id)) _output.Write(1, building_id);
				if (!string.IsNullOrEmpty(requirement_id)) _output.Write(2, requirement_id);
			}
		}
	}
}
