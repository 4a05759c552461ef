/*
 * Sends a titan id as key 1 and an array of MaterialReward entries as key 2. The array starts
 * empty and is written only when it has at least one entry, so several materials go in one
 * request.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.commands
{
	/// <summary>Feeds materials to a titan.</summary>
	public class ReqEnhanceTitan : RakshaItem
	{
		public string titanId;
		public MaterialReward[] rewards = new MaterialReward[0];

		public ReqEnhanceTitan() {}
		public ReqEnhanceTitan(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: titanId = _input.ReadString(); break;
				case 2: rewards = (MaterialReward[])_input.ReadObjects(typeof(MaterialReward)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(titanId)) _output.Write(1, titanId);
			if (rewards != null && rewards.Length > 0) _output.Write(2, rewards);
		}
	}
}
