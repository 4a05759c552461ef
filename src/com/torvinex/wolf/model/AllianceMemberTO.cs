/*
 * Carries one alliance member through the proto stream. ReadKey sets fields by key, and Write
 * leaves out empty strings and a zero honor so that only set values are sent.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.model
{
	/// <summary>An alliance member as the server lists them.</summary>
	public class AllianceMemberTO : RakshaItem
	{
		public string clide;
		public string name;
		public string role_id;
		public int honor;
		public PersonalFlag flag;

		public AllianceMemberTO() {}
		public AllianceMemberTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: clide = _input.ReadString(); break;
				case 2: name = _input.ReadString(); break;
				case 3: role_id = _input.ReadString(); break;
				// honor is read with ReadIntZ here and written with WriteZ in Write; the two calls
				// must stay paired for the value to round-trip.
				case 4: honor = _input.ReadIntZ(); break;
				case 5: flag = (PersonalFlag)_input.ReadObject(typeof(PersonalFlag)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(clide)) _output.Write(1, clide);
			if (!string.IsNullOrEmpty(name)) _output.Write(2, name);
			if (!string.IsNullOrEmpty(role_id)) _output.Write(3, role_id);
			if (honor != 0) _output.WriteZ(4, honor);
			// The flag object is passed on without the emptiness check the other fields get.
			_output.Write(5, flag);
		}
	}
}
