/*
 * Holds alliance-war contest settings on top of the shared contest config fields: five UI panel
 * asset ids, a starting morale and a titan rule. Serialisation has two levels. Write emits the
 * base fields first, then writes this object again under key 5. During that second pass the _wbase
 * flag switches both Write and ReadKey to this class's own keys 1 to 7. Each panel property
 * resolves its id through GameConfig on first successful access and caches the asset.
 */
using raksha;
using System.ComponentModel;
using JsonFx.Json;




namespace com.torvinex.wolf.config
{
	public class AllianceWarConfig : ContestConfigTemplate
	{
		/// <summary>
		/// True only while this object's nested block is being read or written. It lets one ReadKey
		/// and one Write serve both the outer base-level message and the inner subclass message,
		/// whose key numbers overlap: key 5 is the nested block outside but postPanel_id inside.
		/// </summary>
		private bool _wbase;

        [DefaultValue("")]
		public string declarePanel_id = string.Empty;
		private UnityAsset _declarePanel;
		[JsonIgnore]
		public UnityAsset declarePanel
		{
			get
			{
				// A null result, from a missing database or an unknown id, is not cached, so the
				// lookup runs again on every access. Once an asset is cached, later changes to
				// declarePanel_id are not reflected.
				if ((_declarePanel == null) && (!string.IsNullOrEmpty(declarePanel_id)))
				{
					var gc = this.GetDb<GameConfig>();
					if (gc != null)
						_declarePanel = gc.GetUnityAssetById(declarePanel_id);
				}
				return _declarePanel;
			}
		}
        
        [DefaultValue("")]
		public string waitingPanel_id = string.Empty;
		private UnityAsset _waitingPanel;
		[JsonIgnore]
		public UnityAsset waitingPanel
		{
			get
			{
				if ((_waitingPanel == null) && (!string.IsNullOrEmpty(waitingPanel_id)))
				{
					var gc = this.GetDb<GameConfig>();
					if (gc != null)
						_waitingPanel = gc.GetUnityAssetById(waitingPanel_id);
				}
				return _waitingPanel;
			}
		}
        
        [DefaultValue("")]
		public string prepPanel_id = string.Empty;
		private UnityAsset _prepPanel;
		[JsonIgnore]
		public UnityAsset prepPanel
		{
			get
			{
				if ((_prepPanel == null) && (!string.IsNullOrEmpty(prepPanel_id)))
				{
					var gc = this.GetDb<GameConfig>();
					if (gc != null)
						_prepPanel = gc.GetUnityAssetById(prepPanel_id);
				}
				return _prepPanel;
			}
		}
        
        [DefaultValue("")]
		public string inProgressPanel_id = string.Empty;
		private UnityAsset _inProgressPanel;
		[JsonIgnore]
		public UnityAsset inProgressPanel
		{
			get
			{
				if ((_inProgressPanel == null) && (!string.IsNullOrEmpty(inProgressPanel_id)))
				{
					var gc = this.GetDb<GameConfig>();
					if (gc != null)
						_inProgressPanel = gc.GetUnityAssetById(inProgressPanel_id);
				}
				return _inProgressPanel;
			}
		}
        
        [DefaultValue("")]
		public string postPanel_id = string.Empty;
		private UnityAsset _postPanel;
		[JsonIgnore]
		public UnityAsset postPanel
		{
			get
			{
				if ((_postPanel == null) && (!string.IsNullOrEmpty(postPanel_id)))
				{
					var gc = this.GetDb<GameConfig>();
					if (gc != null)
						_postPanel = gc.GetUnityAssetById(postPanel_id);
				}
				return _postPanel;
			}
		}

        /// <summary>
        /// Write omits the value when it is 5, and ReadKey leaves the field at 5 when key 6 is
        /// absent, so the initialiser and the comparison in Write must stay equal.
        /// </summary>
        [DefaultValue(5)]
        public uint initialMorale = 5;

        [DefaultValue(ContestTitanRuleType.ContestTitanRuleNone)]
        public ContestTitanRuleType titanRuleType;
		
		public AllianceWarConfig()
		{
		}
    
        public AllianceWarConfig(RakshaRoot root) : base(root)
		{
		}
		
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if (_wbase)
            {
                switch (_key)
                {
                    case 1:
                        declarePanel_id = _input.ReadString();
                        break;
                    case 2:
                        waitingPanel_id = _input.ReadString();
                        break;
                    case 3:
                        prepPanel_id = _input.ReadString();
                        break;
                    case 4:
                        inProgressPanel_id = _input.ReadString();
                        break;
                    case 5:
                        postPanel_id = _input.ReadString();
                        break;
                    case 6:
                        initialMorale = _input.ReadUint();
                        break;
                    case 7:
                        // Stored as an unsigned integer and cast back. A number with no matching
                        // enum name still becomes an enum value.
                        titanRuleType = (ContestTitanRuleType)_input.ReadUint();
                        break;

                    default:
                        base.ReadKey(_key, _input);
                        break;
                }
            }
            else if (_key == 5)
            {
                // At the outer level, key 5 carries the nested subclass block. The flag is raised
                // so the recursive ReadObject call sends its keys to the switch above, then
                // lowered so later outer keys reach the base again.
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
                // Base fields go first at the outer level, then the subclass fields follow as one
                // nested object under key 5. Example: with initialMorale 7 and everything else at
                // its default, the nested block holds only key 6 with value 7.
                base.Write(_output);
    
                _wbase = true;
                _output.Write(5, this);
                _wbase = false;
            }
            else
            {
    			if (!string.IsNullOrEmpty(declarePanel_id))
    				_output.Write(1, declarePanel_id);
    			if (!string.IsNullOrEmpty(waitingPanel_id))
    				_output.Write(2, waitingPanel_id);
    			if (!string.IsNullOrEmpty(prepPanel_id))
    				_output.Write(3, prepPanel_id);
    			if (!string.IsNullOrEmpty(inProgressPanel_id))
    				_output.Write(4, inProgressPanel_id);
    			if (!string.IsNullOrEmpty(postPanel_id))
    				_output.Write(5, postPanel_id);
    			if (initialMorale != 5)
    				_output.Write(6, initialMorale);
    			if (titanRuleType != ContestTitanRuleType.ContestTitanRuleNone)
    				_output.Write(7, (uint)titanRuleType);

            }
		}
	}
}
