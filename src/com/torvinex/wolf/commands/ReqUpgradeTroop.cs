/*
 * Carries a troop id, a start time and a target troop id under keys 1 to 3. ReadKey assigns each
 * key and skips any other.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Starts a troop upgrade.</summary>
	public class ReqUpgradeTroop : RakshaItem
	{
		public string troopId;
		public long startTime;
		public string upgradeTargetTroopId;

		public ReqUpgradeTroop() {}
		public ReqUpgradeTroop(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: troopId = _input.ReadString(); break;
				case 2: startTime = _input.ReadLongZ(); break;
				case 3: upgradeTargetTroopId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(troopId)) _output.Write(1, troopId);
			// Only a nonzero start time and nonempty ids are sent, so missing values read back as
			// 0 or null.
			if (startTime != 0) _output.WriteZ(2, startTime);
			if (!string.IsNullOrEmpty(upgradeTargetTroopId)) _output.Write(3, upgradeTargetTroopId);
		}
	}
}
