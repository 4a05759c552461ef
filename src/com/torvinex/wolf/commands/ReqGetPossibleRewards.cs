/*
 * Sends one chest id as key 1. Write omits it when it is null or empty, and the request then reads
 * back with chestId null.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Asks what a chest may give.</summary>
	public class ReqGetPossibleRewards : RakshaItem
	{
		public string chestId;

		public ReqGetPossibleRewards() {}
		public ReqGetPossibleRewards(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: chestId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(chestId)) _output.Write(1, chestId);
		}
	}
}
