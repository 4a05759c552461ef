/*
 * Encodes payment for a battle: the battle's type and id, the resources spent, and a stone harvest
 * time, under keys 1 to 4 with unset values omitted.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.commands
{
	/// <summary>Pays the cost of a battle.</summary>
	public class ReqPayForBattle : RakshaItem
	{
		public BattleType battleType;
		public string battleId;
		public Resource[] spendResource = new Resource[0];
		public long stoneHarvestTime;

		public ReqPayForBattle() {}
		public ReqPayForBattle(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: battleType = (BattleType)_input.ReadUint(); break;
				case 2: battleId = _input.ReadString(); break;
				// The whole array is replaced by one ReadObjects call on key 3; without key 3 it
				// stays the initial empty array.
				case 3: spendResource = (Resource[])_input.ReadObjects(typeof(Resource)); break;
				case 4: stoneHarvestTime = _input.ReadLongZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (battleType != 0) _output.Write(1, (uint)battleType);
			if (!string.IsNullOrEmpty(battleId)) _output.Write(2, battleId);
			if (spendResource != null && spendResource.Length > 0) _output.Write(3, spendResource);
			if (stoneHarvestTime != 0) _output.WriteZ(4, stoneHarvestTime);
		}
	}
}
