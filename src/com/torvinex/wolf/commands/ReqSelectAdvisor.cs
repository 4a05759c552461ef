/*
 * Carries the chosen titan id under key 1, omitting it when null or empty so it reads back as
 * null; other keys are skipped.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Picks the adviser titan.</summary>
	public class ReqSelectAdvisor : RakshaItem
	{
		public string titanId;

		public ReqSelectAdvisor() {}
		public ReqSelectAdvisor(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: titanId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(titanId)) _output.Write(1, titanId);
		}
	}
}
