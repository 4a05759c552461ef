/*
 * Encodes a tavern harvest request holding a time and an array of per-friend harvest records;
 * ReadKey and Write share key numbers 1 and 2.
 */
using raksha;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>Collects the tavern's resources from friends.</summary>
	public class ReqHarvestTavern : RakshaItem
	{
		public long harvestTime;
		/// <summary>
		/// Starts empty rather than null, so a message without key 2 reads back as a zero-length
		/// array.
		/// </summary>
		public TarventHarvestFriendTO[] collected = new TarventHarvestFriendTO[0];

		public ReqHarvestTavern() {}
		public ReqHarvestTavern(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: harvestTime = _input.ReadLongZ(); break;
				case 2: collected = (TarventHarvestFriendTO[])_input.ReadObjects(typeof(TarventHarvestFriendTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (harvestTime != 0) _output.WriteZ(1, harvestTime);
			if (collected != null && collected.Length > 0) _output.Write(2, collected);
		}
	}
}
