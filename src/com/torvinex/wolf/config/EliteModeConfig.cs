/*
 * Adds four dialog asset references to the shared contest config, for stage start, stage won,
 * stage lost and invitation. Write outputs the base fields, then writes this object again under
 * key 7 with _wbase set, so that pass emits only keys 1 to 4. ReadKey mirrors this: at the outer
 * level, key 7 is the nested block and every other key goes to the base. Each dialog property
 * looks up its id in GameConfig when first read and caches a non-null result.
 */
using raksha;
using System.ComponentModel;
using JsonFx.Json;




namespace com.torvinex.wolf.config
{
	public class EliteModeConfig : ContestConfigTemplate
	{
		/// <summary>
		/// Set only during the nested read or write, so keys 1 to 4 are taken as this class's
		/// fields rather than the base class's keys with the same numbers.
		/// </summary>
		private bool _wbase;

        [DefaultValue("")]
		public string stageBegunDialog_id = string.Empty;
		private UnityAsset _stageBegunDialog;
		[JsonIgnore]
		public UnityAsset stageBegunDialog
		{
			get
			{
				// If the database is unavailable or the id is unknown, null is returned and the
				// lookup repeats on the next access.
				if ((_stageBegunDialog == null) && (!string.IsNullOrEmpty(stageBegunDialog_id)))
				{
					var gc = this.GetDb<GameConfig>();
					if (gc != null)
						_stageBegunDialog = gc.GetUnityAssetById(stageBegunDialog_id);
				}
				return _stageBegunDialog;
			}
		}
        
        [DefaultValue("")]
		public string wonStageDialog_id = string.Empty;
		private UnityAsset _wonStageDialog;
		[JsonIgnore]
		public UnityAsset wonStageDialog
		{
			get
			{
				if ((_wonStageDialog == null) && (!string.IsNullOrEmpty(wonStageDialog_id)))
				{
					var gc = this.GetDb<GameConfig>();
					if (gc != null)
						_wonStageDialog = gc.GetUnityAssetById(wonStageDialog_id);
				}
				return _wonStageDialog;
			}
		}
        
        [DefaultValue("")]
		public string lostStageDialog_id = string.Empty;
		private UnityAsset _lostStageDialog;
		[JsonIgnore]
		public UnityAsset lostStageDialog
		{
			get
			{
				if ((_lostStageDialog == null) && (!string.IsNullOrEmpty(lostStageDialog_id)))
				{
					var gc = this.GetDb<GameConfig>();
					if (gc != null)
						_lostStageDialog = gc.GetUnityAssetById(lostStageDialog_id);
				}
				return _lostStageDialog;
			}
		}
        
        [DefaultValue("")]
		public string invitationDialog_id = string.Empty;
		private UnityAsset _invitationDialog;
		[JsonIgnore]
		public UnityAsset invitationDialog
		{
			get
			{
				if ((_invitationDialog == null) && (!string.IsNullOrEmpty(invitationDialog_id)))
				{
					var gc = this.GetDb<GameConfig>();
					if (gc != null)
						_invitationDialog = gc.GetUnityAssetById(invitationDialog_id);
				}
				return _invitationDialog;
			}
		}
		
		public EliteModeConfig()
		{
		}
    
        public EliteModeConfig(RakshaRoot root) : base(root)
		{
		}
		
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if (_wbase)
            {
                switch (_key)
                {
                    case 1:
                        stageBegunDialog_id = _input.ReadString();
                        break;
                    case 2:
                        wonStageDialog_id = _input.ReadString();
                        break;
                    case 3:
                        lostStageDialog_id = _input.ReadString();
                        break;
                    case 4:
                        invitationDialog_id = _input.ReadString();
                        break;
    
                    // Inside the nested block, keys other than 1 to 4 fall through to the base
                    // reader.
                    default:
                        base.ReadKey(_key, _input);
                        break;
                }
            }
            else if (_key == 7)
            {
                // The flag must be lowered once ReadObject returns; otherwise later outer keys
                // would be read as subclass keys.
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
                // Re-enters this same Write with the flag raised. The flag is then cleared so a
                // later Write starts at the outer level again.
                _output.Write(7, this);
                _wbase = false;
            }
            else
            {
    			if (!string.IsNullOrEmpty(stageBegunDialog_id))
    				_output.Write(1, stageBegunDialog_id);
    			if (!string.IsNullOrEmpty(wonStageDialog_id))
    				_output.Write(2, wonStageDialog_id);
    			if (!string.IsNullOrEmpty(lostStageDialog_id))
    				_output.Write(3, lostStageDialog_id);
    			if (!string.IsNullOrEmpty(invitationDialog_id))
    				_output.Write(4, invitationDialog_id);
			}
		}
	}
}
