/*
 * Pairs two Resource objects, what is bought under key 1 and what is paid under key 2, with an
 * optional event id under key 3 that Write drops when it is empty.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.commands
{
	/// <summary>Buys one resource with another.</summary>
	public class ReqBuyResource : RakshaItem
	{
		public Resource purchaseResource;
		public Resource spendResource;
		public string eventId;

		public ReqBuyResource() {}
		public ReqBuyResource(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: purchaseResource = (Resource)_input.ReadObject(typeof(Resource)); break;
				case 2: spendResource = (Resource)_input.ReadObject(typeof(Resource)); break;
				case 3: eventId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Both Resource fields go to Write on every call with no test here, unlike eventId.
			_output.Write(1, purchaseResource);
			_output.Write(2, spendResource);
			if (!string.IsNullOrEmpty(eventId)) _output.Write(3, eventId);
		}
	}
}
