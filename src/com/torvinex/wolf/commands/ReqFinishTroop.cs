/*
 * Sends one troop id as key 1. Write leaves it out when it is null or empty, and ReadKey skips any
 * other key.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Finishes a troop upgrade.</summary>
	public class ReqFinishTroop : RakshaItem
	{
		public string troopId;

		public ReqFinishTroop() {}
		public ReqFinishTroop(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: troopId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(troopId)) _output.Write(1, troopId);
		}
	}
}
