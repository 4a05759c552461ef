/*
 * Returns a purchase result, retry and error flags, and the consumed purchases under keys 1 to 4.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>The server's verdict on a store receipt.</summary>
	public class RespConsumePurchase : RakshaItem
	{
		public PurchaseResult result;
		public bool retry;
		public bool showError;
		public ConsumePurchaseResult[] consumedPurchases = new ConsumePurchaseResult[0];

		public RespConsumePurchase() {}
		public RespConsumePurchase(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				// The result is cast from an unsigned number with no range check.
				case 1: result = (PurchaseResult)_input.ReadUint(); break;
				case 2: retry = _input.ReadBool(); break;
				case 3: showError = _input.ReadBool(); break;
				case 4: consumedPurchases = (ConsumePurchaseResult[])_input.ReadObjects(typeof(ConsumePurchaseResult)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (result != 0) _output.Write(1, (uint)result);
			// Both flags are sent only when true, so a missing key reads as false.
			if (retry) _output.Write(2, retry);
			if (showError) _output.Write(3, showError);
			// Null or empty arrays are left out and read back as an empty array.
			if (consumedPurchases != null && consumedPurchases.Length > 0) _output.Write(4, consumedPurchases);
		}
	}
}
