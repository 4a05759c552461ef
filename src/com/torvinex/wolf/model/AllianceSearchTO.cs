/*
 * Wraps an AllianceTO with its position for the proto stream. The alliance is nested as an object
 * under key 1, and the position is written only when it is non-zero.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>An alliance as a search or leaderboard row.</summary>
	public class AllianceSearchTO : RakshaItem
	{
		public AllianceTO alliance;
		public int position;

		public AllianceSearchTO() {}
		public AllianceSearchTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: alliance = (AllianceTO)_input.ReadObject(typeof(AllianceTO)); break;
				case 2: position = _input.ReadIntZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			_output.Write(1, alliance);
			if (position != 0) _output.WriteZ(2, position);
		}
	}
}
