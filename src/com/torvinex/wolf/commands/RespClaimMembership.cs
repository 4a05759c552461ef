/*
 * Returns the joined alliance, its contests and an event score under keys 1 to 3. The alliance and
 * score are nested objects, and the contests are an object array.
 */
using raksha;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>The alliance joined, with its contests and event scores.</summary>
	public class RespClaimMembership : RakshaItem
	{
		public AllianceTO alliance;
		public ContestTO[] contests = new ContestTO[0];
		public EventScoreTO eventScore;

		public RespClaimMembership() {}
		public RespClaimMembership(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: alliance = (AllianceTO)_input.ReadObject(typeof(AllianceTO)); break;
				case 2: contests = (ContestTO[])_input.ReadObjects(typeof(ContestTO)); break;
				case 3: eventScore = (EventScoreTO)_input.ReadObject(typeof(EventScoreTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// The two single objects go to Write on every call. The contest array is sent only
			// when it holds entries; otherwise it reads back as the empty default.
			_output.Write(1, alliance);
			if (contests != null && contests.Length > 0) _output.Write(2, contests);
			_output.Write(3, eventScore);
		}
	}
}
