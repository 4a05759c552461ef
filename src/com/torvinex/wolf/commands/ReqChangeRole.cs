/*
 * Sends a member id as key 1 and the role as a plain string under key 2. Nothing here checks the
 * role text, and an empty role is simply not written.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Gives an alliance member a new role.</summary>
	public class ReqChangeRole : RakshaItem
	{
		public string clide;
		public string newRole;

		public ReqChangeRole() {}
		public ReqChangeRole(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: clide = _input.ReadString(); break;
				case 2: newRole = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(clide)) _output.Write(1, clide);
			if (!string.IsNullOrEmpty(newRole)) _output.Write(2, newRole);
		}
	}
}
