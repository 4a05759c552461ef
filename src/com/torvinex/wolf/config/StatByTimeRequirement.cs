/*
 * Names a player stat by id together with min, days and max integers for a requirement. These four
 * fields are serialized in a block nested under key 35 after the RequirementTemplate fields, and
 * stat resolves stat_id to a PlayerStat through GameConfig when first read. The _wbase flag
 * decides whether ReadKey and Write handle the base data and nesting or the four own fields.
 */
using System.ComponentModel;
using JsonFx.Json;

namespace com.torvinex.wolf.config
{
	public class StatByTimeRequirement : RequirementTemplate
	{
		public StatByTimeRequirement()
		{
		}

		public StatByTimeRequirement(raksha.RakshaRoot root) : base(root)
		{
		}

		/// <summary>
		/// Cache for stat, skipped by JSON and by Write.
		/// </summary>
		private PlayerStat _stat;
		[JsonIgnore]
		public PlayerStat stat
		{
			get
			{
				// Once a PlayerStat is cached it is returned without rechecking stat_id; if GetDb
				// or the lookup yields null, the next get tries again.
				if ( _stat == null && !string.IsNullOrEmpty(stat_id) )
				{
					GameConfig _db = GetDb<GameConfig>();
					if ( _db != null )
						_stat = _db.GetPlayerStatById(stat_id);
				}
				return _stat;
			}
		}

		[DefaultValue("")]
		public string stat_id = string.Empty;
		[DefaultValue(0)]
		public int min;
		[DefaultValue(0)]
		public int days;
		[DefaultValue(0)]
		public int max;
		bool _wbase = false;	
		protected override void ReadKey(int _key, raksha.ProtoInput _input)
                        {
                                if (_wbase)
                                {
                                        switch (_key)
                                        {
                                                case 1: stat_id = _input.ReadString();
                                                        break;
                                                // min, days and max all use ReadIntZ, matching the
                                                // WriteZ calls in Write.
                                                case 2: min = _input.ReadIntZ();
                                                        break;
                                                case 3: days = _input.ReadIntZ();
                                                        break;
                                                case 4: max = _input.ReadIntZ();
                                                        break;
                                                default: base.ReadKey(_key, _input); break; 
                                        }
                                }
                                else if (_key == 35)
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
                                        _output.Write(35, this);
                                        _wbase = false;
                                }
                                else
                                {
						if (!string.IsNullOrEmpty (stat_id)) _output.Write(1, stat_id);
						// Each zero is skipped on its own; for example min 5, days 0, max 10
						// writes keys 2 and 4 only, and reading gives days 0 again.
						if (min != default(int)) _output.WriteZ(2, min);
						if (days != default(int)) _output.WriteZ(3, days);
						if (max != default(int)) _output.WriteZ(4, max);
                                }
                        }
	}
}
