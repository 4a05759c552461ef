/*
 * Carries only the snapshot's time, read and written under key 1. Any other key in the input is
 * skipped.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>A village as it was at a time.</summary>
	public class VillageSnapshotTO : RakshaItem
	{
		public long timestamp;

		public VillageSnapshotTO() {}
		public VillageSnapshotTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: timestamp = _input.ReadLongZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// With timestamp 0 the item writes no fields at all.
			if (timestamp != 0) _output.WriteZ(1, timestamp);
		}
	}
}
