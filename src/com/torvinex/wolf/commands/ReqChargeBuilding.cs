/*
 * Sends a building id, a charge value and a start time as three keyed numbers. Each is read with a
 * Z reader and written with WriteZ only when it is non-zero.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Charges a building once more.</summary>
	public class ReqChargeBuilding : RakshaItem
	{
		public int buildingId;
		public int newCharge;
		public long startTime;

		public ReqChargeBuilding() {}
		public ReqChargeBuilding(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: buildingId = _input.ReadIntZ(); break;
				case 2: newCharge = _input.ReadIntZ(); break;
				case 3: startTime = _input.ReadLongZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (buildingId != 0) _output.WriteZ(1, buildingId);
			// A charge of 0 is not sent, so the reader keeps newCharge at 0 and cannot tell it
			// from an absent key.
			if (newCharge != 0) _output.WriteZ(2, newCharge);
			if (startTime != 0) _output.WriteZ(3, startTime);
		}
	}
}
