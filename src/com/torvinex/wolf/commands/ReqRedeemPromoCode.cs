/*
 * Carries a promo code under key 1; Write omits it when null or empty, and ReadKey skips any other
 * key.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Redeems a promo code.</summary>
	public class ReqRedeemPromoCode : RakshaItem
	{
		public string code;

		public ReqRedeemPromoCode() {}
		public ReqRedeemPromoCode(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: code = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(code)) _output.Write(1, code);
		}
	}
}
