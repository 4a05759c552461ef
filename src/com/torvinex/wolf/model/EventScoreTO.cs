/*
 * Holds event ids and scores as two separate arrays under keys 1 and 2; an empty or null array is
 * not written and reads back as empty.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>The player's scores in the points events, by event id.</summary>
	public class EventScoreTO : RakshaItem
	{
		public string[] eventIds = new string[0];
		/// <summary>
		/// The two arrays are read and written independently, so their lengths are not checked
		/// against each other here.
		/// </summary>
		public int[] scores = new int[0];

		public EventScoreTO() {}
		public EventScoreTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: eventIds = _input.ReadStrings(); break;
				case 2: scores = _input.ReadIntsZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (eventIds != null && eventIds.Length > 0) _output.Write(1, eventIds);
			if (scores != null && scores.Length > 0) _output.WriteZ(2, scores);
		}
	}
}
