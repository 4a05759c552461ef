/*
 * Carries a paid contest skip: the contest id under key 1 and the spent resource under key 2.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.commands
{
	/// <summary>Pays to skip a contest's wait.</summary>
	public class ReqPayToSkipContest : RakshaItem
	{
		public string contestId;
		public Resource spent;

		public ReqPayToSkipContest() {}
		public ReqPayToSkipContest(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: contestId = _input.ReadString(); break;
				case 2: spent = (Resource)_input.ReadObject(typeof(Resource)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(contestId)) _output.Write(1, contestId);
			// The resource is handed to Write unguarded, so ProtoOutput decides what a null
			// becomes.
			_output.Write(2, spent);
		}
	}
}
