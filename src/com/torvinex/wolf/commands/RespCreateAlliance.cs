/*
 * Returns the new alliance's id under key 1 and the alliance itself as a nested object under key
 * 2.
 */
using raksha;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>The alliance founded.</summary>
	public class RespCreateAlliance : RakshaItem
	{
		public string allianceId;
		public AllianceTO alliance;

		public RespCreateAlliance() {}
		public RespCreateAlliance(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: allianceId = _input.ReadString(); break;
				case 2: alliance = (AllianceTO)_input.ReadObject(typeof(AllianceTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(allianceId)) _output.Write(1, allianceId);
			// The id is skipped when null or empty, but the alliance object is written on every
			// call.
			_output.Write(2, alliance);
		}
	}
}
