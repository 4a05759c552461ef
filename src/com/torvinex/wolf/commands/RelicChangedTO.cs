/*
 * Holds the owned relic id as key 1 of a keyed message. ReadKey and Write must keep the same key,
 * and an empty id is not written at all, so it reads back as null.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>The relic the alliance now owns.</summary>
	public class RelicChangedTO : RakshaItem
	{
		public string ownedRelicId;

		public RelicChangedTO() {}
		public RelicChangedTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: ownedRelicId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(ownedRelicId)) _output.Write(1, ownedRelicId);
		}
	}
}
