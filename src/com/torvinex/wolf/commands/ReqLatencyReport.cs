/*
 * Holds latency statistics as five arrays under keys 1 to 5, each read whole by one call and
 * written whole only when non-empty.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Network round-trip times per request type, in ms.</summary>
	public class ReqLatencyReport : RakshaItem
	{
		/// <summary>
		/// Nothing ties the array lengths together; an empty array is omitted and reads back as
		/// length 0 while the others keep theirs, so code pairing entries by index must allow for
		/// that.
		/// </summary>
		public string[] keys = new string[0];
		public int[] counts = new int[0];
		public int[] averageMs = new int[0];
		public int[] minMs = new int[0];
		public int[] maxMs = new int[0];

		public ReqLatencyReport() {}
		public ReqLatencyReport(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: keys = _input.ReadStrings(); break;
				case 2: counts = _input.ReadIntsZ(); break;
				case 3: averageMs = _input.ReadIntsZ(); break;
				case 4: minMs = _input.ReadIntsZ(); break;
				case 5: maxMs = _input.ReadIntsZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (keys != null && keys.Length > 0) _output.Write(1, keys);
			if (counts != null && counts.Length > 0) _output.WriteZ(2, counts);
			if (averageMs != null && averageMs.Length > 0) _output.WriteZ(3, averageMs);
			if (minMs != null && minMs.Length > 0) _output.WriteZ(4, minMs);
			if (maxMs != null && maxMs.Length > 0) _output.WriteZ(5, maxMs);
		}
	}
}
