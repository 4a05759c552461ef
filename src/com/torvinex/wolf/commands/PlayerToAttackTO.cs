/*
 * Carries one attack offer under keys 1 to 17. ReadKey fills the keys that arrive and skips
 * others. Write leaves off empty strings, zero numbers and times, and null or empty arrays, and
 * passes the five nested records to ProtoOutput unguarded. The arrays start empty, so an array
 * whose key was absent is empty after a read, never null; strings and records start null instead.
 */
using raksha;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>An opponent to attack, with the battle's terms.</summary>
	public class PlayerToAttackTO : RakshaItem
	{
		public string battleId;
		/// <summary>
		/// Sent as a uint; the zero battle type is never written, and a reader gets it when key 2
		/// is absent.
		/// </summary>
		public BattleType battleType;
		public PlayerTO player;
		/// <summary>
		/// These three times are longs read with ReadLongZ and written with WriteZ; a zero time is
		/// not sent.
		/// </summary>
		public long battleStartTime;
		public long expiryTime;
		public long villageSnapshotTimestamp;
		public int difficulty;
		public Resource cost;
		/// <summary>
		/// Example: winResources set to null before Write is not sent, and the reading side ends
		/// with an empty array from this initializer.
		/// </summary>
		public Resource[] winResources = new Resource[0];
		public Resource[] lossResources = new Resource[0];
		public string[] chestsWon = new string[0];
		public string[] attackerPerkIds = new string[0];
		public string[] defenderPerkIds = new string[0];
		public MatchMakingPickStats pickStats;
		public RaidableTO raidable;
		public BattleReplayTO progress;
		public WorldTrigger[] triggers = new WorldTrigger[0];

		public PlayerToAttackTO() {}
		public PlayerToAttackTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: battleId = _input.ReadString(); break;
				case 2: battleType = (BattleType)_input.ReadUint(); break;
				case 3: player = (PlayerTO)_input.ReadObject(typeof(PlayerTO)); break;
				case 4: battleStartTime = _input.ReadLongZ(); break;
				case 5: expiryTime = _input.ReadLongZ(); break;
				case 6: villageSnapshotTimestamp = _input.ReadLongZ(); break;
				case 7: difficulty = _input.ReadIntZ(); break;
				case 8: cost = (Resource)_input.ReadObject(typeof(Resource)); break;
				case 9: winResources = (Resource[])_input.ReadObjects(typeof(Resource)); break;
				case 10: lossResources = (Resource[])_input.ReadObjects(typeof(Resource)); break;
				// The three string lists come from ReadStrings as whole arrays; a repeated key
				// replaces the earlier array rather than adding to it.
				case 11: chestsWon = _input.ReadStrings(); break;
				case 12: attackerPerkIds = _input.ReadStrings(); break;
				case 13: defenderPerkIds = _input.ReadStrings(); break;
				case 14: pickStats = (MatchMakingPickStats)_input.ReadObject(typeof(MatchMakingPickStats)); break;
				case 15: raidable = (RaidableTO)_input.ReadObject(typeof(RaidableTO)); break;
				case 16: progress = (BattleReplayTO)_input.ReadObject(typeof(BattleReplayTO)); break;
				case 17: triggers = (WorldTrigger[])_input.ReadObjects(typeof(WorldTrigger)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(battleId)) _output.Write(1, battleId);
			if (battleType != 0) _output.Write(2, (uint)battleType);
			_output.Write(3, player);
			if (battleStartTime != 0) _output.WriteZ(4, battleStartTime);
			if (expiryTime != 0) _output.WriteZ(5, expiryTime);
			if (villageSnapshotTimestamp != 0) _output.WriteZ(6, villageSnapshotTimestamp);
			if (difficulty != 0) _output.WriteZ(7, difficulty);
			_output.Write(8, cost);
			if (winResources != null && winResources.Length > 0) _output.Write(9, winResources);
			if (lossResources != null && lossResources.Length > 0) _output.Write(10, lossResources);
			if (chestsWon != null && chestsWon.Length > 0) _output.Write(11, chestsWon);
			if (attackerPerkIds != null && attackerPerkIds.Length > 0) _output.Write(12, attackerPerkIds);
			if (defenderPerkIds != null && defenderPerkIds.Length > 0) _output.Write(13, defenderPerkIds);
			_output.Write(14, pickStats);
			_output.Write(15, raidable);
			_output.Write(16, progress);
			if (triggers != null && triggers.Length > 0) _output.Write(17, triggers);
		}
	}
}
