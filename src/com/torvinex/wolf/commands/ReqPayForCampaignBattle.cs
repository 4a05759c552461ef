/*
 * Encodes payment for a campaign battle: a battle info object, the resources spent and a stone
 * harvest time under keys 1 to 3.
 */
using raksha;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>Pays the cost of a campaign battle.</summary>
	public class ReqPayForCampaignBattle : RakshaItem
	{
		public CampaignBattleInfoTO campaignBattleInfo;
		public Resource[] spendResource = new Resource[0];
		public long stoneHarvestTime;

		public ReqPayForCampaignBattle() {}
		public ReqPayForCampaignBattle(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: campaignBattleInfo = (CampaignBattleInfoTO)_input.ReadObject(typeof(CampaignBattleInfoTO)); break;
				case 2: spendResource = (Resource[])_input.ReadObjects(typeof(Resource)); break;
				case 3: stoneHarvestTime = _input.ReadLongZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Unlike the other fields this object is passed to Write with no null check, so
			// whether an unset value is sent or dropped rests on ProtoOutput.
			_output.Write(1, campaignBattleInfo);
			if (spendResource != null && spendResource.Length > 0) _output.Write(2, spendResource);
			if (stoneHarvestTime != 0) _output.WriteZ(3, stoneHarvestTime);
		}
	}
}
