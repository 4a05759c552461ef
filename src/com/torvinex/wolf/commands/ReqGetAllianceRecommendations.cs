/*
 * Has no fields. Write emits nothing and ReadKey skips any key it is given, so each instance
 * writes an empty body.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Asks for alliances the player might join.</summary>
	public class ReqGetAllianceRecommendations : RakshaItem
	{

		public ReqGetAllianceRecommendations() {}
		public ReqGetAllianceRecommendations(RakshaRoot root) : base(root) {}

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
