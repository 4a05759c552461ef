/*
 * Describes one friend entry: ids, names, flag, castle level and two timestamps, each mapped to a
 * numeric key. ReadKey fills the field for a known key and skips the rest. Write leaves out empty
 * strings and zero numbers but always passes the flag to the output.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.model
{
	/// <summary>A friend as shown in the tavern.</summary>
	public class FriendTO : RakshaItem
	{
		public string clide;
		public string name;
		public string facebookId;
		public string facebookName;
		public PersonalFlag flag;
		public int castleLevel;
		public long lastHarvestTime;
		public long lastOnlineTime;

		public FriendTO() {}
		public FriendTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: clide = _input.ReadString(); break;
				case 2: name = _input.ReadString(); break;
				case 3: facebookId = _input.ReadString(); break;
				case 4: facebookName = _input.ReadString(); break;
				// The flag is read as a nested PersonalFlag object, unlike the scalar fields
				// around it.
				case 5: flag = (PersonalFlag)_input.ReadObject(typeof(PersonalFlag)); break;
				case 6: castleLevel = _input.ReadIntZ(); break;
				case 7: lastHarvestTime = _input.ReadLongZ(); break;
				case 8: lastOnlineTime = _input.ReadLongZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(clide)) _output.Write(1, clide);
			if (!string.IsNullOrEmpty(name)) _output.Write(2, name);
			if (!string.IsNullOrEmpty(facebookId)) _output.Write(3, facebookId);
			if (!string.IsNullOrEmpty(facebookName)) _output.Write(4, facebookName);
			// Unlike every other field here, the flag is written with no default check.
			_output.Write(5, flag);
			if (castleLevel != 0) _output.WriteZ(6, castleLevel);
			if (lastHarvestTime != 0) _output.WriteZ(7, lastHarvestTime);
			if (lastOnlineTime != 0) _output.WriteZ(8, lastOnlineTime);
		}
	}
}
