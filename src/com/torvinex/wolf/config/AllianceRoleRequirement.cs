/*
 * Names an alliance role by id for a requirement. Only role_id crosses the raksha proto stream,
 * inside a block nested under key 7 that follows the RequirementTemplate fields, while role turns
 * the id into an AllianceRole through GameConfig when first read. The flag _wbase tells ReadKey
 * and Write whether they are in the outer pass or the nested one.
 */
using System.ComponentModel;
using JsonFx.Json;

namespace com.torvinex.wolf.config
{
	public class AllianceRoleRequirement : RequirementTemplate
	{
		public AllianceRoleRequirement()
		{
		}

		public AllianceRoleRequirement(raksha.RakshaRoot root) : base(root)
		{
		}

		/// <summary>
		/// Cache behind role, skipped by JSON and by Write; it holds whatever the first successful
		/// lookup returned.
		/// </summary>
		private AllianceRole _role;
		[JsonIgnore]
		public AllianceRole role
		{
			get
			{
				// Once a role is cached it is returned without rechecking role_id; an empty id or
				// a missing GameConfig returns null.
				if ( _role == null && !string.IsNullOrEmpty(role_id) )
				{
					GameConfig _db = GetDb<GameConfig>();
					if ( _db != null )
						_role = _db.GetAllianceRoleConfigById(role_id);
				}
				return _role;
			}
		}

		[DefaultValue("")]
		public string role_id = string.Empty;
		bool _wbase = false;	
		protected override void ReadKey(int _key, raksha.ProtoInput _input)
                        {
                                if (_wbase)
                                {
                                        switch (_key)
                                        {
                                                case 1: role_id = _input.ReadString();
                                                        break;
                                                default: base.ReadKey(_key, _input); break; 
                                        }
                                }
                                else if (_key == 7)
                                {
                                        _wbase = true;
                                        _input.ReadObject(this);
                                        _wbase = false;
                                }
                                else base.ReadKey(_key, _input);
                        }

                        public override void Write(raksha.ProtoOutput _output)
                        {
                                if (!_wbase)
                                {
                                        base.Write(_output);
                                        _wbase = true;
                                        _output.Write(7, this);
                                        _wbase = false;
                                }
                                else
                                {
						// An empty or null id is not written and reads back as the empty-string
						// initializer.
						if (!string.IsNullOrEmpty (role_id)) _output.Write(1, role_id);
                                }
                        }
	}
}
