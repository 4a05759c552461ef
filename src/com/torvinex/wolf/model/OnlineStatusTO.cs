/*
 * Carries a member key, an online flag and a last-online time; false, zero and empty values are
 * not written and read back as their defaults.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>Whether an alliance member is online, and when they last were.</summary>
	public class OnlineStatusTO : RakshaItem
	{
		public string clide;
		public bool online;
		public long lastOnlineTime;

		public OnlineStatusTO() {}
		public OnlineStatusTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: clide = _input.ReadString(); break;
				case 2: online = _input.ReadBool(); break;
				case 3: lastOnlineTime = _input.ReadLongZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(clide)) _output.Write(1, clide);
			// online is written only when true, so offline is signalled by the key's absence.
			if (online) _output.Write(2, online);
			if (lastOnlineTime != 0) _output.WriteZ(3, lastOnlineTime);
		}
	}
}
