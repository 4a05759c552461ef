/*
 * Holds profile-side settings and counters: a titan id, battle and tutorial numbers, stone data,
 * switches, timeline statuses, titan levels, and confirmed and dismissed times for push and rate
 * prompts. ReadKey assigns keys 1 to 14 and skips others. Write leaves out empty strings, zero
 * numbers and empty arrays, but always passes titanLevels to the output.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>The player's settings and counters beside the profile.</summary>
	public class ProfileExtraTO : RakshaItem
	{
		public string adviserTitanId;
		public int battleStage;
		public int freeBattleStoneTopups;
		public long stonesHarvestTime;
		public int streakTotalHonor;
		public int tutorialGroup;
		/// <summary>
		/// switches starts empty and stays empty unless key 7 arrives; a null or empty array is not
		/// written.
		/// </summary>
		public string[] switches = new string[0];
		public TimelineStatusTO[] timelineStatuses = new TimelineStatusTO[0];
		public TitanLevelsTO titanLevels;
		/// <summary>
		/// The four prompt timestamps use separate keys 10 to 13, so a confirmed time and a
		/// dismissed time can both be present; nothing here makes them exclusive.
		/// </summary>
		public long pushNotificationConfirmedTime;
		public long pushNotificationDismissedTime;
		public long rateGameConfirmedTime;
		public long rateGameDismissedTime;
		/// <summary>
		/// rateGameClientVersion is a plain string; an empty value is not written and reads back as
		/// null.
		/// </summary>
		public string rateGameClientVersion;

		public ProfileExtraTO() {}
		public ProfileExtraTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: adviserTitanId = _input.ReadString(); break;
				case 2: battleStage = _input.ReadIntZ(); break;
				case 3: freeBattleStoneTopups = _input.ReadIntZ(); break;
				case 4: stonesHarvestTime = _input.ReadLongZ(); break;
				case 5: streakTotalHonor = _input.ReadIntZ(); break;
				case 6: tutorialGroup = _input.ReadIntZ(); break;
				case 7: switches = _input.ReadStrings(); break;
				case 8: timelineStatuses = (TimelineStatusTO[])_input.ReadObjects(typeof(TimelineStatusTO)); break;
				case 9: titanLevels = (TitanLevelsTO)_input.ReadObject(typeof(TitanLevelsTO)); break;
				case 10: pushNotificationConfirmedTime = _input.ReadLongZ(); break;
				case 11: pushNotificationDismissedTime = _input.ReadLongZ(); break;
				case 12: rateGameConfirmedTime = _input.ReadLongZ(); break;
				case 13: rateGameDismissedTime = _input.ReadLongZ(); break;
				case 14: rateGameClientVersion = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(adviserTitanId)) _output.Write(1, adviserTitanId);
			if (battleStage != 0) _output.WriteZ(2, battleStage);
			if (freeBattleStoneTopups != 0) _output.WriteZ(3, freeBattleStoneTopups);
			if (stonesHarvestTime != 0) _output.WriteZ(4, stonesHarvestTime);
			if (streakTotalHonor != 0) _output.WriteZ(5, streakTotalHonor);
			if (tutorialGroup != 0) _output.WriteZ(6, tutorialGroup);
			if (switches != null && switches.Length > 0) _output.Write(7, switches);
			if (timelineStatuses != null && timelineStatuses.Length > 0) _output.Write(8, timelineStatuses);
			// titanLevels is the only field in this item written without a default check.
			_output.Write(9, titanLevels);
			if (pushNotificationConfirmedTime != 0) _output.WriteZ(10, pushNotificationConfirmedTime);
			if (pushNotificationDismissedTime != 0) _output.WriteZ(11, pushNotificationDismissedTime);
			if (rateGameConfirmedTime != 0) _output.WriteZ(12, rateGameConfirmedTime);
			if (rateGameDismissedTime != 0) _output.WriteZ(13, rateGameDismissedTime);
			if (!string.IsNullOrEmpty(rateGameClientVersion)) _output.Write(14, rateGameClientVersion);
		}
	}
}
