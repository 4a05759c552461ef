/*
 * Sets a player switch, referenced by key_id, to a boolean value. The id and value travel in a
 * nested block under key 13 after the base fields. The key property resolves the id through
 * GameConfig on first use.
 */
namespace com.torvinex.wolf.config {
	using System.ComponentModel;
	
	using raksha;
	using JsonFx.Json;
	
	using com.torvinex.wolf;
	using com.torvinex.wolf.input;

	public class SetSwitchAction : BaseAction {
		
		private bool _wbase;
		
		[DefaultValue("")]
		public string key_id = string.Empty;
		[DefaultValue(true)]
		public bool value = true;
		private PlayerSwitch _key;
		
		public SetSwitchAction() {}
		public SetSwitchAction(RakshaRoot root) : base(root) {}
		/// <summary>
		/// The lookup runs only while nothing is cached and key_id is non-empty. A null result is
		/// retried on the next call, and a found switch stays cached.
		/// </summary>
		[JsonIgnore]
		public PlayerSwitch key {
			get {
				if (_key == null && !string.IsNullOrEmpty(key_id)) {
					var db = (GameConfig) GetDb<GameConfig>();
					if (db != null) _key = db.GetPlayerSwitcheById(key_id);				}
				return _key;
			}
		}
		
		/// <summary>
		/// Inside this method the parameter _key hides the cached field _key; only the parameter is
		/// used here.
		/// </summary>
		protected override void ReadKey(int _key, ProtoInput _input) {
			if (_wbase) {
				switch (_key) {
					case  1: key_id = _input.ReadString(); break;
					case  2: value = _input.ReadBool(); break;
					default: base.ReadKey(_key, _input); break;
				}
			}else if (_key == 13) {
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
				_output.Write(13, this);
				_wbase = false;
			}else{
				if (!string.IsNullOrEmpty(key_id)) _output.Write(1, key_id);
				// value defaults to true, so only false is written, and a missing key reads back
				// as true.
				if (!value) _output.Write(2, value);
			}
		}
	}
}
