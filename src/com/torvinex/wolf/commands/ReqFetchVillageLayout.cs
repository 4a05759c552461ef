/*
 * Sends a player id as key 1 and a snapshot timestamp as a long under key 2, read with ReadLongZ
 * and written with WriteZ.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Asks for a player's village as it was at a snapshot.</summary>
	public class ReqFetchVillageLayout : RakshaItem
	{
		public string clide;
		public long snapshotTimestamp;

		public ReqFetchVillageLayout() {}
		public ReqFetchVillageLayout(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: clide = _input.ReadString(); break;
				case 2: snapshotTimestamp = _input.ReadLongZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(clide)) _output.Write(1, clide);
			// A timestamp of 0 is not written, so it reads back as 0 and the two cannot be told
			// apart.
			if (snapshotTimestamp != 0) _output.WriteZ(2, snapshotTimestamp);
		}
	}
}
