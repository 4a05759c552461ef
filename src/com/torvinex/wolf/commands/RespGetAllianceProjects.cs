/*
 * Returns the alliance's projects as an AllianceProjectStatusTO array under key 1, read through
 * ReadObjects and cast to that array type.
 */
using raksha;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>An alliance's projects.</summary>
	public class RespGetAllianceProjects : RakshaItem
	{
		public AllianceProjectStatusTO[] projects = new AllianceProjectStatusTO[0];

		public RespGetAllianceProjects() {}
		public RespGetAllianceProjects(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: projects = (AllianceProjectStatusTO[])_input.ReadObjects(typeof(AllianceProjectStatusTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Only sent when it has entries; otherwise the reader keeps its empty default.
			if (projects != null && projects.Length > 0) _output.Write(1, projects);
		}
	}
}
