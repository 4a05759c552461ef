/*
 * Reward that grants an alliance role, stored as role_id and resolved on demand through
 * GameConfig. Its field sits in a nested message under tag 8, the same tag
 * BaseReward.ReadAndCreate uses to choose this type.
 */
using JsonFx.Json;
using System.ComponentModel;
using raksha;
namespace com.torvinex.wolf.config
{
	public class AllianceRoleReward : BaseReward, DerivedRakshaItem
	{
		AllianceRole _role;

		[DefaultValueAttribute("")]
		public string role_id = string.Empty;

		public AllianceRoleReward () {}
		public AllianceRoleReward(RakshaRoot root) : base (root) {}
		[JsonIgnore] public AllianceRole role
		{
			get
			{
				if (_role == null && !string.IsNullOrEmpty(role_id))
				{
					GameConfig _db = GetDb<GameConfig>();
					if (_db != null)
						_role = _db.GetAllianceRoleConfigById(role_id);
				}
				return _role;
			}
		}
		/// <summary>
		/// False while the outer BaseReward fields are handled and true inside the tag-8 message.
		/// Write resets it, so every call begins with the base fields again.
		/// </summary>
		bool _wbase = false;
		protected override void ReadKey (int _key, ProtoInput _input)
		{
			if (_wbase) {
				switch(_key)
				{
				case 1: role_id = _input.ReadString(); break;
				default: base.ReadKey(_key, _input); break;
				}
			} else if (_key == 8) {
				_wbase = true;
				_input.ReadObject(this);
				_wbase = false;
			} else {
				base.ReadKey(_key, _input);
			}
		}
		public override void Write(ProtoOutput _output)
		{
			if (_wbase == false) {
				base.Write(_output);
				_wbase = true;
				_output.Write(8, this);
				_wbase = false;
			} else {
				if (!string.IsNullOrEmpty(role_id)) {
					_output.Write(1, role_id);
				}
			}
		}
	}
}
