/*
 * Returns online status entries as an OnlineStatusTO array under key 1, with any other key
 * skipped.
 */
using raksha;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>Which alliance members are online.</summary>
	public class RespOnlineStatus : RakshaItem
	{
		public OnlineStatusTO[] onlineStatus = new OnlineStatusTO[0];

		public RespOnlineStatus() {}
		public RespOnlineStatus(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: onlineStatus = (OnlineStatusTO[])_input.ReadObjects(typeof(OnlineStatusTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Skipped when null or empty, so a reader keeps its empty array.
			if (onlineStatus != null && onlineStatus.Length > 0) _output.Write(1, onlineStatus);
		}
	}
}
