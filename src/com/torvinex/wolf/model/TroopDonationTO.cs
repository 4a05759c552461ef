/*
 * Records which troop id was donated, by which clide and to which clide, as three optional string
 * keys.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>A troop donated by an alliance member.</summary>
	public class TroopDonationTO : RakshaItem
	{
		public string troopId;
		public string donorClide;
		public string targetClide;

		public TroopDonationTO() {}
		public TroopDonationTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: troopId = _input.ReadString(); break;
				case 2: donorClide = _input.ReadString(); break;
				case 3: targetClide = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Each id is written only when non-empty, and an absent one reads back as null rather
			// than empty, so a donation read without a donor has donorClide null.
			if (!string.IsNullOrEmpty(troopId)) _output.Write(1, troopId);
			if (!string.IsNullOrEmpty(donorClide)) _output.Write(2, donorClide);
			if (!string.IsNullOrEmpty(targetClide)) _output.Write(3, targetClide);
		}
	}
}
