/*
 * Describes a titan trial: an id, the titans it involves, a trial type and amount, reward
 * thresholds, text, and two art assets. The titans, image and graphicPrefab properties resolve
 * their id fields through GameConfig on first read and cache the result. ReadKey and Write map the
 * same nine keys, and Write leaves out empty or default values except titans_id and a non-null
 * rewardThresholds.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;
namespace com.torvinex.wolf.config
{
	public class TitanTrial : RakshaItem
	{
		private TitanTemplate[] _titans;
		
		private UnityAsset _image;
		
		private UnityAsset _graphicPrefab;
		
		[DefaultValueAttribute("")]
		public string id = string.Empty;
		
		public string[] titans_id = new string[0];
		
		[DefaultValueAttribute(TitanTrialType.TTTUnknown)]
		public TitanTrialType trialType;
		
		[DefaultValueAttribute(0)]
		public int amount;
		
		public TitanTrialReward[] rewardThresholds = new TitanTrialReward[0];
		
		[DefaultValueAttribute("")]
		public string name = string.Empty;
		
		[DefaultValueAttribute("")]
		public string description = string.Empty;
		
		[DefaultValueAttribute("")]
		public string image_id = string.Empty;
		
		[DefaultValueAttribute("")]
		public string graphicPrefab_id = string.Empty;
		
		public TitanTrial(){}
		public TitanTrial(RakshaRoot root) : base (root) {}

		[JsonIgnore]
		public TitanTemplate[] titans 
		{
			get
			{
				// There is no empty-id check here, so an empty titans_id still reaches
				// GetTitansList. The first non-null result is kept even if titans_id changes
				// afterwards.
				if(_titans == null)
				{
					GameConfig tempDB_titans = GetDb<GameConfig>();
					if(tempDB_titans != null)
						_titans = tempDB_titans.GetTitansList(titans_id);
				}
				return _titans;
			}
		}
		
		[JsonIgnore]
		public UnityAsset image 
		{
			get
			{
				// image and graphicPrefab skip the lookup for an empty id, and they retry on each
				// read while the lookup returns null.
				if(_image == null && !string.IsNullOrEmpty(image_id))
				{
					GameConfig tempDB_image = GetDb<GameConfig>();
					if(tempDB_image != null)
						_image = tempDB_image.GetUnityAssetById(image_id);
				}
				return _image;
			}
		}
		
		[JsonIgnore]
		public UnityAsset graphicPrefab 
		{
			get
			{
				if(_graphicPrefab == null && !string.IsNullOrEmpty(graphicPrefab_id))
				{
					GameConfig tempDB_graphicPrefab = GetDb<GameConfig>();
					if(tempDB_graphicPrefab != null)
						_graphicPrefab = tempDB_graphicPrefab.GetUnityAssetById(graphicPrefab_id);
				}
				return _graphicPrefab;
			}
		}
		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch(_key)
			{
				case 1:
					id = _input.ReadString();
					break;
				case 2:
					titans_id = _input.ReadStrings();
					break;
				case 3:
					// trialType arrives as a uint and is cast to TitanTrialType without checking
					// that it names a member.
					trialType = (TitanTrialType)_input.ReadUint();
					break;
				case 4:
					amount = _input.ReadIntZ();
					break;
				case 5:
					// rewardThresholds is replaced by the nested TitanTrialReward list. Write
					// emits it under key 5 whenever the array is not null, even if it is empty.
					rewardThresholds = (TitanTrialReward[])_input.ReadObjects(typeof(TitanTrialReward));
					break;
				case 6:
					name = _input.ReadString();
					break;
				case 7:
					description = _input.ReadString();
					break;
				case 8:
					image_id = _input.ReadString();
					break;
				case 9:
					graphicPrefab_id = _input.ReadString();
					break;
				default:
					_input.Skip();
					break;
			}
		}

        public override void Write(ProtoOutput _output)
        {
			if(!string.IsNullOrEmpty(id))
				_output.Write(1U, id);
			_output.Write(2U, titans_id);
			if(trialType != TitanTrialType.TTTUnknown)
				_output.Write(3U, (uint)trialType);
			// amount uses the WriteZ and ReadIntZ pair and is omitted when it is zero.
			if(amount != 0)
				_output.WriteZ(4U, amount);
			if(rewardThresholds != null)
				_output.Write(5U, rewardThresholds);
			if(name != string.Empty)
				_output.Write(6U, name);
			if(description != string.Empty)
				_output.Write(7U, description);
			if(!string.IsNullOrEmpty(image_id))
				_output.Write(8U, image_id);
			if(!string.IsNullOrEmpty(graphicPrefab_id))
				_output.Write(9U, graphicPrefab_id);
		}
	}
}
