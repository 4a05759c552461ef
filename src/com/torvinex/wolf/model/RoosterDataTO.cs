/*
 * Pairs a rooster id with a signed value, read and written by key.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>A rooster's value.</summary>
	public class RoosterDataTO : RakshaItem
	{
		public string roosterId;
		public int roosterValue;

		public RoosterDataTO() {}
		public RoosterDataTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: roosterId = _input.ReadString(); break;
				case 2: roosterValue = _input.ReadIntZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(roosterId)) _output.Write(1, roosterId);
			// A zero value is not written, so reading it back leaves the default 0. Negative
			// values are still written, since only zero is skipped.
			if (roosterValue != 0) _output.WriteZ(2, roosterValue);
		}
	}
}
