/*
 * Carries a stone harvest request: ReadKey sets each field from its key number and Write emits the
 * same keys, so the two must stay paired.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Collects the battle stones.</summary>
	public class ReqHarvestStones : RakshaItem
	{
		public int harvested;
		public long harvestTime;

		public ReqHarvestStones() {}
		public ReqHarvestStones(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: harvested = _input.ReadIntZ(); break;
				case 2: harvestTime = _input.ReadLongZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Zero is omitted; an absent key leaves harvested at 0, so zero still round-trips.
			if (harvested != 0) _output.WriteZ(1, harvested);
			if (harvestTime != 0) _output.WriteZ(2, harvestTime);
		}
	}
}
