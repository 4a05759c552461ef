/*
 * Describes a purchase under keys 1 to 4: a bundle id, a store type, a time and a time-limited
 * bundle id. ReadKey and Write use the same numbering.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Announces an in-app purchase before it goes to the store.</summary>
	public class ReqStartPurchase : RakshaItem
	{
		public string bundleId;
		public StoreType storeType;
		public long purchaseTime;
		public string timeLimitedBundleId;

		public ReqStartPurchase() {}
		public ReqStartPurchase(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: bundleId = _input.ReadString(); break;
				// The store type travels as an unsigned number and is cast back without a range
				// check, so any number becomes a StoreType value.
				case 2: storeType = (StoreType)_input.ReadUint(); break;
				case 3: purchaseTime = _input.ReadLongZ(); break;
				case 4: timeLimitedBundleId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(bundleId)) _output.Write(1, bundleId);
			// A store type of 0 is left out and reads back as 0.
			if (storeType != 0) _output.Write(2, (uint)storeType);
			if (purchaseTime != 0) _output.WriteZ(3, purchaseTime);
			if (!string.IsNullOrEmpty(timeLimitedBundleId)) _output.Write(4, timeLimitedBundleId);
		}
	}
}
