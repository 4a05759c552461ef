/*
 * Links a war node id to a clide and an alliance id, all stored as optional string keys.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>A node of a war map.</summary>
	public class WarNodeTO : RakshaItem
	{
		public string nodeId;
		public string clide;
		public string allianceId;

		public WarNodeTO() {}
		public WarNodeTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: nodeId = _input.ReadString(); break;
				case 2: clide = _input.ReadString(); break;
				case 3: allianceId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Each id is left out when empty, so unset ids read back as null rather than as empty
			// strings.
			if (!string.IsNullOrEmpty(nodeId)) _output.Write(1, nodeId);
			if (!string.IsNullOrEmpty(clide)) _output.Write(2, clide);
			if (!string.IsNullOrEmpty(allianceId)) _output.Write(3, allianceId);
		}
	}
}
