/*
 * Holds the player's flag as one nested object under key 1; ReadKey builds it with ReadObject and
 * Write passes it with no null check.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.commands
{
	/// <summary>Sets the player's own flag.</summary>
	public class ReqSetPersonalFlag : RakshaItem
	{
		public PersonalFlag flag;

		public ReqSetPersonalFlag() {}
		public ReqSetPersonalFlag(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: flag = (PersonalFlag)_input.ReadObject(typeof(PersonalFlag)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			_output.Write(1, flag);
		}
	}
}
