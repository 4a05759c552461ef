/*
 * Adds a leaderboard dialog, a finished dialog and a signed fight count to the shared contest
 * config. These sit in a nested block under outer key 4, entered by setting _wbase. Inside it, key
 * 3 is fightsForScoring, key 4 is leaderboardDialog_id and key 5 is finishedDialog_id, so outer
 * key 4 and inner key 4 mean different things.
 */
using raksha;
using System.ComponentModel;
using JsonFx.Json;




namespace com.torvinex.wolf.config
{
	public class PersonalTournamentConfig : ContestConfigTemplate
	{
		private bool _wbase;

        [DefaultValue("")]
		public string leaderboardDialog_id = string.Empty;
		private UnityAsset _leaderboardDialog;
		[JsonIgnore]
		public UnityAsset leaderboardDialog
		{
			get
			{
				// Looked up through GameConfig on first access. A null result is not cached and
				// the lookup is retried.
				if ((_leaderboardDialog == null) && (!string.IsNullOrEmpty(leaderboardDialog_id)))
				{
					var gc = this.GetDb<GameConfig>();
					if (gc != null)
						_leaderboardDialog = gc.GetUnityAssetById(leaderboardDialog_id);
				}
				return _leaderboardDialog;
			}
		}
        [DefaultValue("")]
		public string finishedDialog_id = string.Empty;
		private UnityAsset _finishedDialog;
		[JsonIgnore]
		public UnityAsset finishedDialog
		{
			get
			{
				if ((_finishedDialog == null) && (!string.IsNullOrEmpty(finishedDialog_id)))
				{
					var gc = this.GetDb<GameConfig>();
					if (gc != null)
						_finishedDialog = gc.GetUnityAssetById(finishedDialog_id);
				}
				return _finishedDialog;
			}
		}

        /// <summary>
        /// Signed, and read and written with the Z variants. Write leaves out 0.
        /// </summary>
        [DefaultValue(0)]
        public int fightsForScoring;
		
		public PersonalTournamentConfig()
		{
		}
    
        public PersonalTournamentConfig(RakshaRoot root) : base(root)
		{
		}

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if (_wbase)
            {
                switch (_key)
                {
                    case 3:
                        fightsForScoring = _input.ReadIntZ();
                        break;
                    case 4:
                        leaderboardDialog_id = _input.ReadString();
                        break;
                    case 5:
                        finishedDialog_id = _input.ReadString();
                        break;

                    default:
                        base.ReadKey(_key, _input);
                        break;
                }
            }
            else if (_key == 4)
            {
                // Key 4 opens the nested block only at the outer level. There the flag makes
                // ReadObject send its keys to the switch above.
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
                // Example: with fightsForScoring 3 and both dialog ids empty, the nested block
                // under key 4 holds just key 3.
                base.Write(_output);
    
                _wbase = true;
                _output.Write(4, this);
                _wbase = false;
            }
            else
            {
                if (fightsForScoring != 0)
                    _output.WriteZ(3, fightsForScoring);
    			if (!string.IsNullOrEmpty(leaderboardDialog_id))
    				_output.Write(4, leaderboardDialog_id);
    			if (!string.IsNullOrEmpty(finishedDialog_id))
    				_output.Write(5, finishedDialog_id);
            }
		}
	}
}
