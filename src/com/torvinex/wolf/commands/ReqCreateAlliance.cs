/*
 * Sends the new alliance name as key 1. Write leaves it out when it is null or empty, and no
 * length or content test is made on it here.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Founds a new alliance.</summary>
	public class ReqCreateAlliance : RakshaItem
	{
		public string name;

		public ReqCreateAlliance() {}
		public ReqCreateAlliance(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: name = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(name)) _output.Write(1, name);
		}
	}
}
