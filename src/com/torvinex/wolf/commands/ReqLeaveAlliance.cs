/*
 * Carries the request to leave an alliance: one optional successor name, kept in field 1 and left
 * off the wire when null or empty.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Leaves the alliance, naming the next king when the king leaves.</summary>
	public class ReqLeaveAlliance : RakshaItem
	{
		public string newKing;

		public ReqLeaveAlliance() {}
		public ReqLeaveAlliance(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: newKing = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// When field 1 is absent, a reader never assigns newKing, so it stays null.
			if (!string.IsNullOrEmpty(newKing)) _output.Write(1, newKing);
		}
	}
}
