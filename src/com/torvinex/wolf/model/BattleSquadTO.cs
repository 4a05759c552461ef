/*
 * Carries one deployed squad through the proto stream. ReadKey fills the ten fields by key, and
 * Write sends each one only when it differs from its default. All ten fields are handled alike
 * whatever deployType holds, so unused ones stay empty or zero and are not sent.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>One squad taken into battle.</summary>
	public class BattleSquadTO : RakshaItem
	{
		/// <summary>
		/// Unknown is 0, the default, and Write leaves it out. The type travels as an unsigned int
		/// that is cast to and from this enum.
		/// </summary>
		public enum DeployType { Unknown, TroopPortal, KingdomPortal, Titan, TitanTroop, Perk, Boost }
		public int squardId;
		public DeployType deployType;
		public string troopConfigId;
		public string bannerConfigId;
		public string boostId;
		public string perkId;
		public string titanTroop;
		public int titanTroopLevel;
		public float titanBattleTroopChargeTime;
		public TroopDonationTO[] donatedTroops = new TroopDonationTO[0];

		public BattleSquadTO() {}
		public BattleSquadTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: squardId = _input.ReadIntZ(); break;
				case 2: deployType = (DeployType)_input.ReadUint(); break;
				case 3: troopConfigId = _input.ReadString(); break;
				case 4: bannerConfigId = _input.ReadString(); break;
				case 5: boostId = _input.ReadString(); break;
				case 6: perkId = _input.ReadString(); break;
				case 7: titanTroop = _input.ReadString(); break;
				case 8: titanTroopLevel = _input.ReadIntZ(); break;
				// Read as a float with no Z form, matching the plain Write used for key 9.
				case 9: titanBattleTroopChargeTime = _input.ReadFloat(); break;
				case 10: donatedTroops = (TroopDonationTO[])_input.ReadObjects(typeof(TroopDonationTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (squardId != 0) _output.WriteZ(1, squardId);
			if (deployType != 0) _output.Write(2, (uint)deployType);
			if (!string.IsNullOrEmpty(troopConfigId)) _output.Write(3, troopConfigId);
			if (!string.IsNullOrEmpty(bannerConfigId)) _output.Write(4, bannerConfigId);
			if (!string.IsNullOrEmpty(boostId)) _output.Write(5, boostId);
			if (!string.IsNullOrEmpty(perkId)) _output.Write(6, perkId);
			if (!string.IsNullOrEmpty(titanTroop)) _output.Write(7, titanTroop);
			if (titanTroopLevel != 0) _output.WriteZ(8, titanTroopLevel);
			// Only a charge time of exactly 0 is dropped; any other float, even a tiny one, is
			// sent.
			if (titanBattleTroopChargeTime != 0) _output.Write(9, titanBattleTroopChargeTime);
			if (donatedTroops != null && donatedTroops.Length > 0) _output.Write(10, donatedTroops);
		}
	}
}
