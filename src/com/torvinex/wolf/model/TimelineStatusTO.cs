/*
 * Records a timeline id, the current step id and that step's start time, read and written by key.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>Where the player is on a purchase timeline.</summary>
	public class TimelineStatusTO : RakshaItem
	{
		public enum Status { Unknown, Countdown, InProgress, Cooldown }
		public string timelineId;
		public string timelineStepId;
		/// <summary>
		/// Left out of the output when 0, so a reader also sees 0 for a step with no start time.
		/// </summary>
		public long stepStartTime;

		public TimelineStatusTO() {}
		public TimelineStatusTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: timelineId = _input.ReadString(); break;
				case 2: timelineStepId = _input.ReadString(); break;
				case 3: stepStartTime = _input.ReadLongZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(timelineId)) _output.Write(1, timelineId);
			if (!string.IsNullOrEmpty(timelineStepId)) _output.Write(2, timelineStepId);
			if (stepStartTime != 0) _output.WriteZ(3, stepStartTime);
		}
	}
}
