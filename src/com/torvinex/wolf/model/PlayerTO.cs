/*
 * Aggregates the player's whole state for the keyed stream. It has nested objects for profile,
 * extra profile data, village layout, inventory, alliance, battle setup and daily campaign. It
 * also has arrays and values for resources, stats, troop levels and upgrade, campaign nodes,
 * roosters, received troops, quests, titan trials and contests. ReadKey maps keys 1 to 22 to these
 * fields and skips any other key. Write passes the seven nested objects to the output without a
 * check and emits the rest only when non-default, so absent arrays read back as empty.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.model
{
	/// <summary>A player's full state: profile, village, inventory, troops, stats and alliance.</summary>
	public class PlayerTO : RakshaItem
	{
		public ProfileTO profile;
		public ProfileExtraTO profileExtra;
		public VillageLayout villageLayout;
		public InventoryTO inventory;
		public AllianceTO alliance;
		public Resource[] resources = new Resource[0];
		/// <summary>
		/// statIds and statValues are two parallel arrays read and written separately; nothing here
		/// checks that their lengths agree.
		/// </summary>
		public string[] statIds = new string[0];
		public int[] statValues = new int[0];
		public TroopLevelTO[] troopLevels = new TroopLevelTO[0];
		/// <summary>
		/// upgradingTroopPath and upgradingTroopFinishTime are separate keys, each written only
		/// when non-empty or non-zero, so one can arrive without the other.
		/// </summary>
		public string upgradingTroopPath;
		public long upgradingTroopFinishTime;
		public BattleSetupTO battleSetup;
		public DailyCampaignInfoTO dailyCampaign;
		public string[] completedCampaignNodes = new string[0];
		public RoosterDataTO[] roosters = new RoosterDataTO[0];
		public TroopDonationTO[] receivedTroops = new TroopDonationTO[0];
		public long lastTroopRequestTime;
		public bool guardianModeActive;
		public CompletedQuestTO[] completedQuests = new CompletedQuestTO[0];
		/// <summary>
		/// titanTrialIds and titanTrialThresholds are also kept as separate arrays, with no length
		/// check between them.
		/// </summary>
		public string[] titanTrialIds = new string[0];
		public float[] titanTrialThresholds = new float[0];
		public ContestTO[] contests = new ContestTO[0];

		public PlayerTO() {}
		public PlayerTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: profile = (ProfileTO)_input.ReadObject(typeof(ProfileTO)); break;
				case 2: profileExtra = (ProfileExtraTO)_input.ReadObject(typeof(ProfileExtraTO)); break;
				case 3: villageLayout = (VillageLayout)_input.ReadObject(typeof(VillageLayout)); break;
				case 4: inventory = (InventoryTO)_input.ReadObject(typeof(InventoryTO)); break;
				case 5: alliance = (AllianceTO)_input.ReadObject(typeof(AllianceTO)); break;
				case 6: resources = (Resource[])_input.ReadObjects(typeof(Resource)); break;
				case 7: statIds = _input.ReadStrings(); break;
				// ReadIntsZ here must stay paired with the WriteZ call for key 8.
				case 8: statValues = _input.ReadIntsZ(); break;
				case 9: troopLevels = (TroopLevelTO[])_input.ReadObjects(typeof(TroopLevelTO)); break;
				case 10: upgradingTroopPath = _input.ReadString(); break;
				case 11: upgradingTroopFinishTime = _input.ReadLongZ(); break;
				case 12: battleSetup = (BattleSetupTO)_input.ReadObject(typeof(BattleSetupTO)); break;
				case 13: dailyCampaign = (DailyCampaignInfoTO)_input.ReadObject(typeof(DailyCampaignInfoTO)); break;
				case 14: completedCampaignNodes = _input.ReadStrings(); break;
				case 15: roosters = (RoosterDataTO[])_input.ReadObjects(typeof(RoosterDataTO)); break;
				case 16: receivedTroops = (TroopDonationTO[])_input.ReadObjects(typeof(TroopDonationTO)); break;
				case 17: lastTroopRequestTime = _input.ReadLongZ(); break;
				case 18: guardianModeActive = _input.ReadBool(); break;
				case 19: completedQuests = (CompletedQuestTO[])_input.ReadObjects(typeof(CompletedQuestTO)); break;
				case 20: titanTrialIds = _input.ReadStrings(); break;
				// Thresholds are floats read with ReadFloats and written with the plain Write
				// call.
				case 21: titanTrialThresholds = _input.ReadFloats(); break;
				case 22: contests = (ContestTO[])_input.ReadObjects(typeof(ContestTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			_output.Write(1, profile);
			_output.Write(2, profileExtra);
			_output.Write(3, villageLayout);
			_output.Write(4, inventory);
			_output.Write(5, alliance);
			// A null array and an empty one are written the same way: not at all.
			if (resources != null && resources.Length > 0) _output.Write(6, resources);
			if (statIds != null && statIds.Length > 0) _output.Write(7, statIds);
			if (statValues != null && statValues.Length > 0) _output.WriteZ(8, statValues);
			if (troopLevels != null && troopLevels.Length > 0) _output.Write(9, troopLevels);
			if (!string.IsNullOrEmpty(upgradingTroopPath)) _output.Write(10, upgradingTroopPath);
			if (upgradingTroopFinishTime != 0) _output.WriteZ(11, upgradingTroopFinishTime);
			_output.Write(12, battleSetup);
			_output.Write(13, dailyCampaign);
			if (completedCampaignNodes != null && completedCampaignNodes.Length > 0) _output.Write(14, completedCampaignNodes);
			if (roosters != null && roosters.Length > 0) _output.Write(15, roosters);
			if (receivedTroops != null && receivedTroops.Length > 0) _output.Write(16, receivedTroops);
			if (lastTroopRequestTime != 0) _output.WriteZ(17, lastTroopRequestTime);
			// guardianModeActive is written only when true.
			if (guardianModeActive) _output.Write(18, guardianModeActive);
			if (completedQuests != null && completedQuests.Length > 0) _output.Write(19, completedQuests);
			if (titanTrialIds != null && titanTrialIds.Length > 0) _output.Write(20, titanTrialIds);
			if (titanTrialThresholds != null && titanTrialThresholds.Length > 0) _output.Write(21, titanTrialThresholds);
			if (contests != null && contests.Length > 0) _output.Write(22, contests);
		}
	}
}
