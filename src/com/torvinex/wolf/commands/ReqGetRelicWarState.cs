/*
 * Sends a single relic id as key 1. ReadKey skips other keys, and Write leaves the id out when it
 * is null or empty, so it then reads back as null.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Asks for the state of one relic war.</summary>
	public class ReqGetRelicWarState : RakshaItem
	{
		public string relicId;

		public ReqGetRelicWarState() {}
		public ReqGetRelicWarState(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: relicId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(relicId)) _output.Write(1, relicId);
		}
	}
}
