/*
 * Refers to a titan by id for a requirement. Only titan_id is serialized, in a block nested under
 * key 26 after the RequirementTemplate fields, while titan turns the id into a TitanTemplate
 * through GameConfig on first access. ReadKey and Write test _wbase to tell the outer pass from
 * the nested one.
 */
using System.ComponentModel;
using JsonFx.Json;

namespace com.torvinex.wolf.config
{
	public class TitanSelectedRequirement : RequirementTemplate
	{
		public TitanSelectedRequirement()
		{
		}

		public TitanSelectedRequirement(raksha.RakshaRoot root) : base(root)
		{
		}

		/// <summary>
		/// Cache behind titan; it is neither in JSON nor in the proto stream, so a freshly read
		/// object starts with it null.
		/// </summary>
		private TitanTemplate _titan;
		[JsonIgnore]
		public TitanTemplate titan
		{
			get
			{
				// A lookup runs only while the cache is null and titan_id is set; a null
				// GameConfig or lookup result leaves it null so the next get retries.
				if ( _titan == null && !string.IsNullOrEmpty(titan_id) )
				{
					GameConfig _db = GetDb<GameConfig>();
					if ( _db != null )
						_titan = _db.GetTitanById(titan_id);
				}
				return _titan;
			}
		}

		[DefaultValue("")]
		public string titan_id = string.Empty;
		bool _wbase = false;	
		protected override void ReadKey(int _key, raksha.ProtoInput _input)
                        {
                                if (_wbase)
                                {
                                        switch (_key)
                                        {
                                                case 1: titan_id = _input.ReadString();
                                                        break;
                                                default: base.ReadKey(_key, _input); break; 
                                        }
                                }
                                else if (_key == 26)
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
                                        _output.Write(26, this);
                                        _wbase = false;
                                }
                                else
                                {
						// An empty or null id writes nothing and reads back as string.Empty.
						if (!string.IsNullOrEmpty (titan_id)) _output.Write(1, titan_id);
                                }
                        }
	}
}
