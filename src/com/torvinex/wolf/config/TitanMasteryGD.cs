/*
 * Describes a titan mastery path as an id plus an ordered array of star entries. Each star gives
 * the battles won, titan level and star number it is tied to, along with reward text and a reward
 * list. Both classes read keyed binary fields and write back only non-default values. The path
 * nests its stars as a list of objects under key 2.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;
namespace com.torvinex.wolf.config
{
	public class TitanMasteryPath : RakshaItem
	{
		[DefaultValueAttribute("")]
		public string id = string.Empty;
		
		public TitanStarTemplate[] stars = new TitanStarTemplate[0];
		
		public TitanMasteryPath(){}
		public TitanMasteryPath(RakshaRoot root) : base (root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch(_key)
			{
				case 1:
					id = _input.ReadString();
					break;
				case 2:
					stars = (TitanStarTemplate[])_input.ReadObjects(typeof(TitanStarTemplate));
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
			if(stars != null)
				_output.Write(2U, stars);
		}
	}
	public class TitanStarTemplate : RakshaItem
	{
		[DefaultValueAttribute(0)]
		public int battlesWon;
		
		[DefaultValueAttribute(0)]
		public int titanLevel;
		
		[DefaultValueAttribute(0)]
		public int starNumber;
		
		[DefaultValueAttribute("")]
		public string rewardDesc = string.Empty;
		
		public BaseReward[] rewards = new BaseReward[0];
		
		public TitanStarTemplate(){}
		public TitanStarTemplate(RakshaRoot root) : base (root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch(_key)
			{
				case 1:
					battlesWon = _input.ReadIntZ();
					break;
				case 2:
					titanLevel = _input.ReadIntZ();
					break;
				case 3:
					starNumber = _input.ReadIntZ();
					break;
				case 4:
					rewardDesc = _input.ReadString();
					break;
				case 5:
					// Each reward element is built through BaseReward.ReadAndCreate instead of the
					// plain type-based creation used for stars, so that factory decides what
					// object each entry becomes.
					rewards = (BaseReward[])_input.ReadObjects(typeof(BaseReward), (r) => BaseReward.ReadAndCreate(r));
					break;
				default:
					_input.Skip();
					break;
			}
		}

        public override void Write(ProtoOutput _output)
        {
			// The int fields use the WriteZ and ReadIntZ pair, so both sides must change together.
			if(battlesWon != 0)
				_output.WriteZ(1U, battlesWon);
			if(titanLevel != 0)
				_output.WriteZ(2U, titanLevel);
			if(starNumber != 0)
				_output.WriteZ(3U, starNumber);
			if(rewardDesc != string.Empty)
				_output.Write(4U, rewardDesc);
			if(rewards != null)
				_output.Write(5U, rewards);
		}
	}
}
