/*
 * Holds timeline statuses as one array under key 1, replaced whole on read and written only when
 * it has entries.
 */
using raksha;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>Saves the state of the purchase timelines.</summary>
	public class ReqSetInAppPurchaseTimelines : RakshaItem
	{
		/// <summary>
		/// Initialised empty, so a message with no timers reads as length 0 rather than null.
		/// </summary>
		public TimelineStatusTO[] timers = new TimelineStatusTO[0];

		public ReqSetInAppPurchaseTimelines() {}
		public ReqSetInAppPurchaseTimelines(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: timers = (TimelineStatusTO[])_input.ReadObjects(typeof(TimelineStatusTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (timers != null && timers.Length > 0) _output.Write(1, timers);
		}
	}
}
