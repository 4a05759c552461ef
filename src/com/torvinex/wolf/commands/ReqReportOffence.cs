/*
 * Carries an offence report that names a clide and an alliance, a reason and the reported message,
 * under keys 1 to 4.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Reports a player or alliance for offensive content.</summary>
	public class ReqReportOffence : RakshaItem
	{
		public string clide;
		public string allianceId;
		public ReportReason reason;
		public NotificationTO reportedMessage;

		public ReqReportOffence() {}
		public ReqReportOffence(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: clide = _input.ReadString(); break;
				case 2: allianceId = _input.ReadString(); break;
				case 3: reason = (ReportReason)_input.ReadUint(); break;
				// The message arrives as a nested object; Write passes it unguarded while the
				// other three fields are omitted when unset.
				case 4: reportedMessage = (NotificationTO)_input.ReadObject(typeof(NotificationTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(clide)) _output.Write(1, clide);
			if (!string.IsNullOrEmpty(allianceId)) _output.Write(2, allianceId);
			if (reason != 0) _output.Write(3, (uint)reason);
			_output.Write(4, reportedMessage);
		}
	}
}
