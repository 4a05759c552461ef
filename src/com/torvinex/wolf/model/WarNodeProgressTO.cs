/*
 * Records a player's result, attempts and used titans at one war node, read and written by key.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>A player's progress at a war node.</summary>
	public class WarNodeProgressTO : RakshaItem
	{
		public WarNodeState state;
		public int attempts;
		public string[] usedTitanIds = new string[0];
		public string nodeId;
		public string clide;

		public WarNodeProgressTO() {}
		public WarNodeProgressTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				// The state is stored as an unsigned number and cast to WarNodeState. NotAttacked
				// (0) is therefore never written, and it is what a reader gets when key 1 is
				// absent.
				case 1: state = (WarNodeState)_input.ReadUint(); break;
				case 2: attempts = _input.ReadIntZ(); break;
				case 3: usedTitanIds = _input.ReadStrings(); break;
				case 4: nodeId = _input.ReadString(); break;
				case 5: clide = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (state != 0) _output.Write(1, (uint)state);
			if (attempts != 0) _output.WriteZ(2, attempts);
			// An empty titan list is left out, and it reads back as the empty default.
			if (usedTitanIds != null && usedTitanIds.Length > 0) _output.Write(3, usedTitanIds);
			if (!string.IsNullOrEmpty(nodeId)) _output.Write(4, nodeId);
			if (!string.IsNullOrEmpty(clide)) _output.Write(5, clide);
		}
	}
}
