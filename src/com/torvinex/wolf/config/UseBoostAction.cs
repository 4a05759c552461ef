/*
 * Triggers a boost referenced by boost_id. The id travels in a nested block under key 42 after the
 * base fields, and the boost property resolves it to a BaseBoost through GameConfig.
 */
namespace com.torvinex.wolf.config {
	using System.ComponentModel;
	
	using raksha;
	using JsonFx.Json;
	
	using com.torvinex.wolf;
	using com.torvinex.wolf.input;

	public class UseBoostAction : BaseAction {
		
		private bool _wbase;
		
		[DefaultValue("")]
		public string boost_id = string.Empty;
		private BaseBoost _boost;
		
		public UseBoostAction() {}
		public UseBoostAction(RakshaRoot root) : base(root) {}
		/// <summary>
		/// Resolves only while nothing is cached and boost_id is non-empty. A null result from a
		/// missing database or a failed lookup is retried on the next access.
		/// </summary>
		[JsonIgnore]
		public BaseBoost boost {
			get {
				if (_boost == null && !string.IsNullOrEmpty(boost_id)) {
					var db = (GameConfig) GetDb<GameConfig>();
					if (db != null) _boost = db.GetBoostById(boost_id);				}
				return _boost;
			}
		}
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			if (_wbase) {
				switch (_key) {
					case  1: boost_id = _input.ReadString(); break;
					default: base.ReadKey(_key, _input); break;
				}
			}else if (_key == 42) {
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
				_output.Write(42, this);
				_wbase = false;
			}else{
				// An empty id is omitted and reads back as the empty-string initializer.
				if (!string.IsNullOrEmpty(boost_id)) _output.Write(1, boost_id);
			}
		}
	}
}
