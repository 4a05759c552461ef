/*
 * Carries a battle's outcome through the proto stream in twenty-five keys. These cover who fought,
 * their alliances and perks, the result, the loot, the campaign or contest it belongs to, and
 * nested raidable and replay objects. ReadKey sets one field per key and passes over any other
 * key. Write sends keys 1 to 25 in order but leaves out empty strings, false flags, zero numbers
 * and empty arrays. The nested single objects, meaning both alliances, raidable and replay, are
 * passed to Write without a check.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.model
{
	/// <summary>The outcome of a battle, with its replay.</summary>
	public class BattleResultTO : RakshaItem
	{
		public string battleId;
		public BattleType type;
		public ulong timestamp;
		public long snapshotTimestamp;
		public string attackerClide;
		public string attackerName;
		public AllianceTO attackerAlliance;
		public string[] attackerPerkIds = new string[0];
		public string defenderClide;
		public string defenderName;
		public AllianceTO defenderAlliance;
		public string[] defenderPerkIds = new string[0];
		/// <summary>
		/// attackerWon, destruction and the honour change together describe the outcome, and Write
		/// omits each of them when it is false or zero.
		/// </summary>
		public bool attackerWon;
		public int destruction;
		public int defenderHonourChange;
		public int raidedGoldStorage;
		/// <summary>
		/// Starts empty so that a result without loot still has a non-null array to loop over.
		/// </summary>
		public Resource[] bonusResources = new Resource[0];
		public bool reconciled;
		public string campaignGroupId;
		public string campaignNodeId;
		public string campaignId;
		public string dailyCampaignId;
		public string contestNodeId;
		public RaidableTO raidable;
		public BattleReplayTO replay;

		public BattleResultTO() {}
		public BattleResultTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: battleId = _input.ReadString(); break;
				// Read as an unsigned int and cast to BattleType, matching the uint cast in Write;
				// a type of 0 is never sent.
				case 2: type = (BattleType)_input.ReadUint(); break;
				case 3: timestamp = _input.ReadUlong(); break;
				// timestamp is unsigned and read with the plain method, while snapshotTimestamp is
				// signed and uses the Z form. Each must keep its own matching call in Write.
				case 4: snapshotTimestamp = _input.ReadLongZ(); break;
				case 5: attackerClide = _input.ReadString(); break;
				case 6: attackerName = _input.ReadString(); break;
				case 7: attackerAlliance = (AllianceTO)_input.ReadObject(typeof(AllianceTO)); break;
				case 8: attackerPerkIds = _input.ReadStrings(); break;
				case 9: defenderClide = _input.ReadString(); break;
				case 10: defenderName = _input.ReadString(); break;
				case 11: defenderAlliance = (AllianceTO)_input.ReadObject(typeof(AllianceTO)); break;
				case 12: defenderPerkIds = _input.ReadStrings(); break;
				case 13: attackerWon = _input.ReadBool(); break;
				case 14: destruction = _input.ReadIntZ(); break;
				case 15: defenderHonourChange = _input.ReadIntZ(); break;
				case 16: raidedGoldStorage = _input.ReadIntZ(); break;
				case 17: bonusResources = (Resource[])_input.ReadObjects(typeof(Resource)); break;
				case 18: reconciled = _input.ReadBool(); break;
				case 19: campaignGroupId = _input.ReadString(); break;
				case 20: campaignNodeId = _input.ReadString(); break;
				case 21: campaignId = _input.ReadString(); break;
				case 22: dailyCampaignId = _input.ReadString(); break;
				case 23: contestNodeId = _input.ReadString(); break;
				case 24: raidable = (RaidableTO)_input.ReadObject(typeof(RaidableTO)); break;
				case 25: replay = (BattleReplayTO)_input.ReadObject(typeof(BattleReplayTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(battleId)) _output.Write(1, battleId);
			if (type != 0) _output.Write(2, (uint)type);
			if (timestamp != 0) _output.Write(3, timestamp);
			if (snapshotTimestamp != 0) _output.WriteZ(4, snapshotTimestamp);
			if (!string.IsNullOrEmpty(attackerClide)) _output.Write(5, attackerClide);
			if (!string.IsNullOrEmpty(attackerName)) _output.Write(6, attackerName);
			_output.Write(7, attackerAlliance);
			if (attackerPerkIds != null && attackerPerkIds.Length > 0) _output.Write(8, attackerPerkIds);
			if (!string.IsNullOrEmpty(defenderClide)) _output.Write(9, defenderClide);
			if (!string.IsNullOrEmpty(defenderName)) _output.Write(10, defenderName);
			_output.Write(11, defenderAlliance);
			if (defenderPerkIds != null && defenderPerkIds.Length > 0) _output.Write(12, defenderPerkIds);
			// A false attackerWon is not written, so a reader with no key 13 keeps false, and a
			// loss looks the same as an absent result.
			if (attackerWon) _output.Write(13, attackerWon);
			if (destruction != 0) _output.WriteZ(14, destruction);
			if (defenderHonourChange != 0) _output.WriteZ(15, defenderHonourChange);
			if (raidedGoldStorage != 0) _output.WriteZ(16, raidedGoldStorage);
			// A null list and an empty list both send nothing; on a new instance the field then
			// reads back as an empty array.
			if (bonusResources != null && bonusResources.Length > 0) _output.Write(17, bonusResources);
			if (reconciled) _output.Write(18, reconciled);
			if (!string.IsNullOrEmpty(campaignGroupId)) _output.Write(19, campaignGroupId);
			if (!string.IsNullOrEmpty(campaignNodeId)) _output.Write(20, campaignNodeId);
			if (!string.IsNullOrEmpty(campaignId)) _output.Write(21, campaignId);
			if (!string.IsNullOrEmpty(dailyCampaignId)) _output.Write(22, dailyCampaignId);
			if (!string.IsNullOrEmpty(contestNodeId)) _output.Write(23, contestNodeId);
			_output.Write(24, raidable);
			_output.Write(25, replay);
		}
	}
}
