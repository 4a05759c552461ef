/*
 * Sends a ResourceType enum as its uint value under key 1 and an amount under key 2, the amount
 * using the Z reader and writer.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.commands
{
	/// <summary>Uses a free top-up of a resource.</summary>
	public class ReqFreeTopup : RakshaItem
	{
		public ResourceType resource;
		public int amount;

		public ReqFreeTopup() {}
		public ReqFreeTopup(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: resource = (ResourceType)_input.ReadUint(); break;
				case 2: amount = _input.ReadIntZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// A ResourceType of 0 or an amount of 0 is not written, and either reads back as 0.
			if (resource != 0) _output.Write(1, (uint)resource);
			if (amount != 0) _output.WriteZ(2, amount);
		}
	}
}
