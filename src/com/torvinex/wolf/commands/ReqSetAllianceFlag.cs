/*
 * Holds an alliance flag as one nested object under key 1, read by ReadObject and passed to Write
 * with no presence check.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.commands
{
	/// <summary>Sets the alliance's flag.</summary>
	public class ReqSetAllianceFlag : RakshaItem
	{
		public AllianceFlag flag;

		public ReqSetAllianceFlag() {}
		public ReqSetAllianceFlag(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: flag = (AllianceFlag)_input.ReadObject(typeof(AllianceFlag)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			_output.Write(1, flag);
		}
	}
}
