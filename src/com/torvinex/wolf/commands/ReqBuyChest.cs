/*
 * Names the chest and its shop entry as string keys 1 and 2, and attaches the price as a Resource
 * object under key 3, which is read back through ReadObject with that type.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.commands
{
	/// <summary>Buys a chest from the shop; the server grants what is in it as a reward.</summary>
	public class ReqBuyChest : RakshaItem
	{
		public string chestId;
		public string shopChestId;
		public Resource spendResource;

		public ReqBuyChest() {}
		public ReqBuyChest(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: chestId = _input.ReadString(); break;
				case 2: shopChestId = _input.ReadString(); break;
				case 3: spendResource = (Resource)_input.ReadObject(typeof(Resource)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(chestId)) _output.Write(1, chestId);
			if (!string.IsNullOrEmpty(shopChestId)) _output.Write(2, shopChestId);
			// Unlike the two ids, the Resource goes to Write with no test of its own, so key 3 is
			// handed over whatever its value.
			_output.Write(3, spendResource);
		}
	}
}
