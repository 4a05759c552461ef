/*
 * An empty request: ReadKey skips every incoming key, and Write adds no fields.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Asks for the player's alliance role.</summary>
	public class ReqSyncAllianceMembership : RakshaItem
	{

		public ReqSyncAllianceMembership() {}
		public ReqSyncAllianceMembership(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				default: _input.Skip(); break;
			}
		}

		/// <summary>
		/// Nothing to write, since the class holds no fields.
		/// </summary>
		public override void Write(ProtoOutput _output)
		{
		}
	}
}
