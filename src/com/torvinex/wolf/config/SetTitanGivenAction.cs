/*
 * Gives a titan, referenced by titan_id, at a level. Both travel in a nested block under key 30
 * after the base fields. The titan property looks the template up through GameConfig the first
 * time it is read.
 */
namespace com.torvinex.wolf.config {
	using System.ComponentModel;
	
	using raksha;
	using JsonFx.Json;
	
	using com.torvinex.wolf;
	using com.torvinex.wolf.input;

	public class SetTitanGivenAction : BaseAction {
		
		private bool _wbase;
		
		[DefaultValue("")]
		public string titan_id = string.Empty;
		[DefaultValue(0)]
		public int level;
		private TitanTemplate _titan;
		
		public SetTitanGivenAction() {}
		public SetTitanGivenAction(RakshaRoot root) : base(root) {}
		/// <summary>
		/// Resolves only while nothing is cached and titan_id is non-empty. A missing database or a
		/// failed lookup returns null and is retried next time.
		/// </summary>
		[JsonIgnore]
		public TitanTemplate titan {
			get {
				if (_titan == null && !string.IsNullOrEmpty(titan_id)) {
					var db = (GameConfig) GetDb<GameConfig>();
					if (db != null) _titan = db.GetTitanById(titan_id);				}
				return _titan;
			}
		}
		
		protected override void ReadKey(int _key, ProtoInput _input) {
			if (_wbase) {
				switch (_key) {
					case  1: titan_id = _input.ReadString(); break;
					// level is read with ReadIntZ to match WriteZ on the write side, so changing
					// one without the other would misread the integer.
					case  2: level = _input.ReadIntZ(); break;
					default: base.ReadKey(_key, _input); break;
				}
			}else if (_key == 30) {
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
				_output.Write(30, this);
				_wbase = false;
			}else{
				if (!string.IsNullOrEmpty(titan_id)) _output.Write(1, titan_id);
				// A level of 0 is omitted and reads back as 0.
				if (level != 0) _output.WriteZ(2, level);
			}
		}
	}
}
