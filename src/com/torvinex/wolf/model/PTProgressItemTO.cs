/*
 * Holds one player's points and remaining fights; ReadKey fills the fields by key and Write omits
 * an empty clide and zero counts.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>A player's progress in a personal tournament.</summary>
	public class PTProgressItemTO : RakshaItem
	{
		public string clide;
		public int points;
		public int fightsRemaining;

		public PTProgressItemTO() {}
		public PTProgressItemTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: clide = _input.ReadString(); break;
				case 2: points = _input.ReadIntZ(); break;
				case 3: fightsRemaining = _input.ReadIntZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(clide)) _output.Write(1, clide);
			if (points != 0) _output.WriteZ(2, points);
			// A fightsRemaining of 0 is not sent and a reader sees 0 as well, so zero and absent
			// look the same.
			if (fightsRemaining != 0) _output.WriteZ(3, fightsRemaining);
		}
	}
}
