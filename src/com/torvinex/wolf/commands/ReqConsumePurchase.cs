/*
 * Passes a store receipt and its pricing context as five keyed fields: the receipt string, the
 * StoreType enum, the currency code, the store locale, and the local price as text.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Hands a store receipt to the server to be consumed.</summary>
	public class ReqConsumePurchase : RakshaItem
	{
		public string receiptJson;
		public StoreType storeType;
		public string currencyCode;
		public string storeLocale;
		public string localPrice;

		public ReqConsumePurchase() {}
		public ReqConsumePurchase(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: receiptJson = _input.ReadString(); break;
				// The enum travels as its uint value and is cast back on read, so the meaning of
				// key 2 depends on the numbers assigned to the StoreType members.
				case 2: storeType = (StoreType)_input.ReadUint(); break;
				case 3: currencyCode = _input.ReadString(); break;
				case 4: storeLocale = _input.ReadString(); break;
				case 5: localPrice = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(receiptJson)) _output.Write(1, receiptJson);
			// A StoreType whose value is 0 is not written and reads back as 0.
			if (storeType != 0) _output.Write(2, (uint)storeType);
			if (!string.IsNullOrEmpty(currencyCode)) _output.Write(3, currencyCode);
			if (!string.IsNullOrEmpty(storeLocale)) _output.Write(4, storeLocale);
			if (!string.IsNullOrEmpty(localPrice)) _output.Write(5, localPrice);
		}
	}
}
