/*
 * Sends the chosen adviser titan id under key 1. ReadKey fills it from that key and skips any
 * other.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Changes the adviser titan.</summary>
	public class ReqUpdateAdviserTitan : RakshaItem
	{
		public string adviserTitanId;

		public ReqUpdateAdviserTitan() {}
		public ReqUpdateAdviserTitan(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: adviserTitanId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Left out when null or empty.
			if (!string.IsNullOrEmpty(adviserTitanId)) _output.Write(1, adviserTitanId);
		}
	}
}
