/*
 * Decodes the login sync answer under keys 1 to 17. These hold the player, the shield expiry,
 * contests, the attack log, the event score, the active attack and two notification lists. For
 * each of the game, language and news configs they hold a parsed object, raw bytes and a version
 * string. Arrays start empty and Write leaves out empty ones, so an empty or null list comes back
 * as an empty array. Scalars and strings equal to their default are skipped the same way, while
 * nested objects are handed to the writer every time.
 */
using raksha;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using com.torvinex.wolf.langconfig;
using com.torvinex.wolf.newsconfig;

namespace com.torvinex.wolf.commands
{
	/// <summary>The whole player state at login, with the configs or their versions.</summary>
	public class RespSync : RakshaItem
	{
		public PlayerTO player;
		public long shieldExpiry;
		/// <summary>
		/// Starts as an empty array rather than null, so Length can be read even when key 3 never
		/// arrives.
		/// </summary>
		public ContestTO[] contest = new ContestTO[0];
		public BattleResultTO[] attackLog = new BattleResultTO[0];
		public EventScoreTO eventScore;
		public PlayerToAttackTO activeAttack;
		public NotificationTO[] historicNotifications = new NotificationTO[0];
		public NotificationTO[] missedNotifications = new NotificationTO[0];
		public GameConfig gameConfig;
		public byte[] gameConfigBytes;
		public string gameConfigVersion;
		public LangConfig langConfig;
		public byte[] langConfigBytes;
		public string langConfigVersion;
		public NewsConfig newsConfig;
		public byte[] newsConfigBytes;
		public string newsConfigVersion;

		public RespSync() {}
		public RespSync(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: player = (PlayerTO)_input.ReadObject(typeof(PlayerTO)); break;
				case 2: shieldExpiry = _input.ReadLongZ(); break;
				case 3: contest = (ContestTO[])_input.ReadObjects(typeof(ContestTO)); break;
				case 4: attackLog = (BattleResultTO[])_input.ReadObjects(typeof(BattleResultTO)); break;
				case 5: eventScore = (EventScoreTO)_input.ReadObject(typeof(EventScoreTO)); break;
				case 6: activeAttack = (PlayerToAttackTO)_input.ReadObject(typeof(PlayerToAttackTO)); break;
				// Keys 7 and 8 share an element type, and only the key decides which list is
				// filled.
				case 7: historicNotifications = (NotificationTO[])_input.ReadObjects(typeof(NotificationTO)); break;
				case 8: missedNotifications = (NotificationTO[])_input.ReadObjects(typeof(NotificationTO)); break;
				case 9: gameConfig = (GameConfig)_input.ReadObject(typeof(GameConfig)); break;
				// Kept as raw bytes; nothing in this class parses them into gameConfig.
				case 10: gameConfigBytes = _input.ReadBytes(); break;
				case 11: gameConfigVersion = _input.ReadString(); break;
				case 12: langConfig = (LangConfig)_input.ReadObject(typeof(LangConfig)); break;
				case 13: langConfigBytes = _input.ReadBytes(); break;
				case 14: langConfigVersion = _input.ReadString(); break;
				case 15: newsConfig = (NewsConfig)_input.ReadObject(typeof(NewsConfig)); break;
				case 16: newsConfigBytes = _input.ReadBytes(); break;
				case 17: newsConfigVersion = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			_output.Write(1, player);
			if (shieldExpiry != 0) _output.WriteZ(2, shieldExpiry);
			if (contest != null && contest.Length > 0) _output.Write(3, contest);
			if (attackLog != null && attackLog.Length > 0) _output.Write(4, attackLog);
			_output.Write(5, eventScore);
			_output.Write(6, activeAttack);
			if (historicNotifications != null && historicNotifications.Length > 0) _output.Write(7, historicNotifications);
			if (missedNotifications != null && missedNotifications.Length > 0) _output.Write(8, missedNotifications);
			_output.Write(9, gameConfig);
			// Only null is skipped here, so an empty byte array is still written under key 10.
			if (gameConfigBytes != null) _output.Write(10, gameConfigBytes);
			// A null or empty version is not sent. The field then reads back as null, since it has
			// no initial value.
			if (!string.IsNullOrEmpty(gameConfigVersion)) _output.Write(11, gameConfigVersion);
			_output.Write(12, langConfig);
			if (langConfigBytes != null) _output.Write(13, langConfigBytes);
			if (!string.IsNullOrEmpty(langConfigVersion)) _output.Write(14, langConfigVersion);
			_output.Write(15, newsConfig);
			if (newsConfigBytes != null) _output.Write(16, newsConfigBytes);
			if (!string.IsNullOrEmpty(newsConfigVersion)) _output.Write(17, newsConfigVersion);
		}
	}
}
