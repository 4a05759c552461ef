/*
 * Sends the switch names as a string array under key 1, read with ReadStrings.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Saves the switches that are on.</summary>
	public class ReqUpdateSwitches : RakshaItem
	{
		public string[] switches = new string[0];

		public ReqUpdateSwitches() {}
		public ReqUpdateSwitches(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: switches = _input.ReadStrings(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Left out when null or when it has no entries, so both cases read back as the empty
			// default array.
			if (switches != null && switches.Length > 0) _output.Write(1, switches);
		}
	}
}
