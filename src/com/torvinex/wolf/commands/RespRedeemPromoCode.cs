/*
 * Sends the promo code outcome as an unsigned number under key 1.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Outcome of redeeming a promo code.</summary>
	public class RespRedeemPromoCode : RakshaItem
	{
		/// <summary>
		/// Unknown is 0, Ok is 1 and Invalid is 2. An unsigned value beyond these still casts, so 3
		/// becomes an unnamed RedeemPromoCodeResult.
		/// </summary>
		public enum RedeemPromoCodeResult { Unknown, Ok, Invalid }
		public RedeemPromoCodeResult result;

		public RespRedeemPromoCode() {}
		public RespRedeemPromoCode(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: result = (RedeemPromoCodeResult)_input.ReadUint(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (result != 0) _output.Write(1, (uint)result);
		}
	}
}
