/*
 * Encodes payment for a guardian mode battle: battle id under key 1, spent resources under key 2,
 * stone harvest time under key 3.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.commands
{
	/// <summary>Pays the cost of a guardian mode battle.</summary>
	public class ReqPayForGuardianModeBattle : RakshaItem
	{
		public string battleId;
		public Resource[] spendResource = new Resource[0];
		public long stoneHarvestTime;

		public ReqPayForGuardianModeBattle() {}
		public ReqPayForGuardianModeBattle(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: battleId = _input.ReadString(); break;
				case 2: spendResource = (Resource[])_input.ReadObjects(typeof(Resource)); break;
				case 3: stoneHarvestTime = _input.ReadLongZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(battleId)) _output.Write(1, battleId);
			if (spendResource != null && spendResource.Length > 0) _output.Write(2, spendResource);
			// A harvest time of 0 is not sent, and an absent key 3 leaves the field at 0 when
			// read.
			if (stoneHarvestTime != 0) _output.WriteZ(3, stoneHarvestTime);
		}
	}
}
