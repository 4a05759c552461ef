/*
 * Holds a player's profile as a RakshaItem and converts it to and from the keyed proto format:
 * ReadKey is called with each key read from the input and stores that field, and Write emits the
 * fields under the same keys. Each key number in Write must match its case in ReadKey, or saved
 * and received data stop lining up.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.model
{
	/// <summary>A player's public profile.</summary>
	public class ProfileTO : RakshaItem
	{
		public string clide;
		public string name;
		public string nameId;
		public PersonalFlag flag;
		public bool female;
		public int leagueLevel;
		public int ownedMithril;
		public int nameChangesAvailable;
		public long registrationTimestamp;
		public long lastPollTime;
		public long previousOnlineTime;
		public bool debug;

		public ProfileTO() {}
		public ProfileTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: clide = _input.ReadString(); break;
				case 2: name = _input.ReadString(); break;
				case 3: nameId = _input.ReadString(); break;
				case 4: flag = (PersonalFlag)_input.ReadObject(typeof(PersonalFlag)); break;
				case 5: female = _input.ReadBool(); break;
				case 6: leagueLevel = _input.ReadIntZ(); break;
				case 7: ownedMithril = _input.ReadIntZ(); break;
				case 8: nameChangesAvailable = _input.ReadIntZ(); break;
				case 9: registrationTimestamp = _input.ReadLongZ(); break;
				case 10: lastPollTime = _input.ReadLongZ(); break;
				case 11: previousOnlineTime = _input.ReadLongZ(); break;
				case 12: debug = _input.ReadBool(); break;
				// Keys with no case, such as ones added to the format later, are skipped rather
				// than failing the read.
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Empty strings, zero numbers and false flags are left out, so a reader keeps its
			// defaults, and an empty string comes back as null.
			if (!string.IsNullOrEmpty(clide)) _output.Write(1, clide);
			if (!string.IsNullOrEmpty(name)) _output.Write(2, name);
			if (!string.IsNullOrEmpty(nameId)) _output.Write(3, nameId);
			_output.Write(4, flag);
			if (female) _output.Write(5, female);
			if (leagueLevel != 0) _output.WriteZ(6, leagueLevel);
			if (ownedMithril != 0) _output.WriteZ(7, ownedMithril);
			if (nameChangesAvailable != 0) _output.WriteZ(8, nameChangesAvailable);
			if (registrationTimestamp != 0) _output.WriteZ(9, registrationTimestamp);
			if (lastPollTime != 0) _output.WriteZ(10, lastPollTime);
			if (previousOnlineTime != 0) _output.WriteZ(11, previousOnlineTime);
			if (debug) _output.Write(12, debug);
		}
	}
}
