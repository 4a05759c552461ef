/*
 * Sends one battle stage number under key 1, read with ReadIntZ and written with WriteZ. Stage 0
 * is not written and reads back as 0.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Asks for a PvP opponent.</summary>
	public class ReqFindPlayerToAttack : RakshaItem
	{
		public int battleStage;

		public ReqFindPlayerToAttack() {}
		public ReqFindPlayerToAttack(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: battleStage = _input.ReadIntZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (battleStage != 0) _output.WriteZ(1, battleStage);
		}
	}
}
