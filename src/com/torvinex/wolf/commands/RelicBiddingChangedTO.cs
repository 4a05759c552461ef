/*
 * Carries one relic id as a keyed message. ReadKey fills biddingRelicId from key 1 and skips any
 * other key, and Write emits key 1 only when the id is non-empty.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>The relic the alliance now bids for.</summary>
	public class RelicBiddingChangedTO : RakshaItem
	{
		public string biddingRelicId;

		public RelicBiddingChangedTO() {}
		public RelicBiddingChangedTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: biddingRelicId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(biddingRelicId)) _output.Write(1, biddingRelicId);
		}
	}
}
