using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Asks the server for a battle against the player's own village.</summary>
	public class ReqAttackMe : RakshaItem
	{

		public ReqAttackMe() {}
		public ReqAttackMe(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
		}
	}
}
