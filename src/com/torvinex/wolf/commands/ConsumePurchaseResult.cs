/*
 * Carries the outcome for one sku under keys 1 to 4, with result sent as a uint. ACCEPTED is zero,
 * so an accepted result is never written and an absent key 2 reads back as ACCEPTED. Empty strings
 * are left off and read back as null.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>One purchase the server consumed.</summary>
	public class ConsumePurchaseResult : RakshaItem
	{
		public string sku;
		public PurchaseResult result;
		public string bundleId;
		public string timeLimitedBundleId;

		public ConsumePurchaseResult() {}
		public ConsumePurchaseResult(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: sku = _input.ReadString(); break;
				case 2: result = (PurchaseResult)_input.ReadUint(); break;
				case 3: bundleId = _input.ReadString(); break;
				case 4: timeLimitedBundleId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(sku)) _output.Write(1, sku);
			if (result != 0) _output.Write(2, (uint)result);
			if (!string.IsNullOrEmpty(bundleId)) _output.Write(3, bundleId);
			if (!string.IsNullOrEmpty(timeLimitedBundleId)) _output.Write(4, timeLimitedBundleId);
		}
	}
}
