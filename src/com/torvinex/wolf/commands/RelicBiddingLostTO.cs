/*
 * Serializes a single relic id under key 1. ReadKey skips any other key, and Write writes nothing
 * when relicId is null or empty, so the reader then keeps relicId null.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>A relic the alliance lost the bidding for.</summary>
	public class RelicBiddingLostTO : RakshaItem
	{
		public string relicId;

		public RelicBiddingLostTO() {}
		public RelicBiddingLostTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: relicId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(relicId)) _output.Write(1, relicId);
		}
	}
}
