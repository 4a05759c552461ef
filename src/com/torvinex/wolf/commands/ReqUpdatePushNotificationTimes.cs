/*
 * Sends two times for the push prompt, confirmed under key 1 and dismissed under key 2. Both are
 * longs handled by the Z read and write calls.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Saves when the push permission prompt was confirmed or dismissed.</summary>
	public class ReqUpdatePushNotificationTimes : RakshaItem
	{
		public long pushNotificationConfirmedTime;
		public long pushNotificationDismissedTime;

		public ReqUpdatePushNotificationTimes() {}
		public ReqUpdatePushNotificationTimes(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: pushNotificationConfirmedTime = _input.ReadLongZ(); break;
				case 2: pushNotificationDismissedTime = _input.ReadLongZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Each time is sent only when nonzero. With only a dismissal set, the message holds
			// key 2 alone, and the confirmed time reads back as 0.
			if (pushNotificationConfirmedTime != 0) _output.WriteZ(1, pushNotificationConfirmedTime);
			if (pushNotificationDismissedTime != 0) _output.WriteZ(2, pushNotificationDismissedTime);
		}
	}
}
