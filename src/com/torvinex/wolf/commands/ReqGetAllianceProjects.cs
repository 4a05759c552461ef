/*
 * Sends an alliance id, an optional project template id and a leaderboard flag as keys 1 to 3.
 * Each is left out when it is null, empty or false.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Asks for an alliance's projects, optionally one project's leaderboard.</summary>
	public class ReqGetAllianceProjects : RakshaItem
	{
		public string allianceId;
		public string projectTemplateId;
		public bool leaderboard;

		public ReqGetAllianceProjects() {}
		public ReqGetAllianceProjects(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: allianceId = _input.ReadString(); break;
				case 2: projectTemplateId = _input.ReadString(); break;
				case 3: leaderboard = _input.ReadBool(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(allianceId)) _output.Write(1, allianceId);
			if (!string.IsNullOrEmpty(projectTemplateId)) _output.Write(2, projectTemplateId);
			// Only true is written, so a request without key 3 reads back with leaderboard false;
			// for example, an alliance id with an empty template id and the flag true writes keys
			// 1 and 3.
			if (leaderboard) _output.Write(3, leaderboard);
		}
	}
}
