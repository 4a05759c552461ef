/*
 * Links a league contest config to another contest by id. The link is nested under key 6 of the
 * shared contest config through the same _wbase two-level read and write as the other config
 * subclasses. Inside that nested block, key 1 holds allianceWarConfig_id.
 */
using raksha;
using System.ComponentModel;
using JsonFx.Json;




namespace com.torvinex.wolf.config
{
	public class KingdomLeagueConfig : ContestConfigTemplate
	{
		private bool _wbase;

        [DefaultValue("")]
		public string allianceWarConfig_id = string.Empty;
		/// <summary>
		/// Resolved with GetContestById, so the cached value is a ContestTemplate rather than an
		/// AllianceWarConfig. Null results are not cached.
		/// </summary>
		private ContestTemplate _allianceWarConfig;
		[JsonIgnore]
		public ContestTemplate allianceWarConfig
		{
			get
			{
				if ((_allianceWarConfig == null) && (!string.IsNullOrEmpty(allianceWarConfig_id)))
				{
					var gc = this.GetDb<GameConfig>();
					if (gc != null)
						_allianceWarConfig = gc.GetContestById(allianceWarConfig_id);
				}
				return _allianceWarConfig;
			}
		}
		
		public KingdomLeagueConfig()
		{
		}
    
        public KingdomLeagueConfig(RakshaRoot root) : base(root)
		{
		}
		
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if (_wbase)
            {
                switch (_key)
                {
                    case 1:
                        allianceWarConfig_id = _input.ReadString();
                        break;
    
                    default:
                        base.ReadKey(_key, _input);
                        break;
                }
            }
            else if (_key == 6)
            {
                // Outer key 6 opens the nested block. The flag sends its keys to the switch above
                // and is cleared afterwards.
                _wbase = true;
                _input.ReadObject(this);
                _wbase = false;
            }
            else
            {
                base.ReadKey(_key, _input);
            }
        }
    
		public override void Write(ProtoOutput _output)
		{
            if (!_wbase)
            {
                base.Write(_output);
    
                _wbase = true;
                _output.Write(6, this);
                _wbase = false;
            }
            else
            {
    			if (!string.IsNullOrEmpty(allianceWarConfig_id))
    				_output.Write(1, allianceWarConfig_id);
			}
		}
	}
}
