/*
 * Encodes whether a purchase may start as one StartPurchaseStatus under key 1.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Whether a purchase may go ahead.</summary>
	public class RespStartPurchase : RakshaItem
	{
		public enum StartPurchaseStatus { Unknown, Ok, Failed }
		public StartPurchaseStatus status;

		public RespStartPurchase() {}
		public RespStartPurchase(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: status = (StartPurchaseStatus)_input.ReadUint(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Unknown (0) is omitted. Ok goes out as 1 and Failed as 2.
			if (status != 0) _output.Write(1, (uint)status);
		}
	}
}
