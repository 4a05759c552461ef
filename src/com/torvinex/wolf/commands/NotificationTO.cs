/*
 * Holds one notification whose payload sits in one of many nested fields under keys 4 to 22, apart
 * from the flag at key 19. ReadKey fills only the keys that arrive and skips unknown ones, so the
 * other payload fields stay null. Write emits id, type, timestamp and the flag only when they
 * differ from their defaults, and passes every nested field to ProtoOutput unguarded. The type
 * decides which field to read, but the two share no numbering: Chat is type 0, while its payload
 * is key 4.
 */
using raksha;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>A server notification; the field of its type carries the payload.</summary>
	public class NotificationTO : RakshaItem
	{
		public string id;
		/// <summary>
		/// Sent as a uint. Chat is zero, so a chat notification carries no key 2 and reads back as
		/// Chat.
		/// </summary>
		public NotificationType type;
		public long timestamp;
		public ChatTO chat;
		public RewardTO reward;
		public SystemMessageTO systemMessage;
		public ShieldChangeTO shieldChanged;
		public AllianceProjectDonationNotifcationTO projectDonation;
		public AllianceProjectStatusTO projectStatus;
		public RelicBiddingChangedTO relicBiddingChanged;
		public RelicBiddingLostTO relicBiddingLost;
		public RelicChangedTO relicChanged;
		/// <summary>
		/// warProgress and contestState are both ContestTO but sit under keys 13 and 18; a reader
		/// gets only the one whose key was sent.
		/// </summary>
		public ContestTO warProgress;
		public WarPlayerProgressUpdateTO warProgressUpdate;
		public AllianceMembershipRequestTO membership;
		public TroopDonationRequestTO troopDonationRequest;
		public TroopDonationTO troopDonation;
		public ContestTO contestState;
		/// <summary>
		/// A flag, not a record: only true is written, and an absent key 19 reads back false.
		/// </summary>
		public bool guardianModeActive;
		public EventScoreTO eventScore;
		public AllianceTO alliance;
		public BattleResultTO battleResult;

		public NotificationTO() {}
		public NotificationTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: id = _input.ReadString(); break;
				case 2: type = (NotificationType)_input.ReadUint(); break;
				case 3: timestamp = _input.ReadLongZ(); break;
				case 4: chat = (ChatTO)_input.ReadObject(typeof(ChatTO)); break;
				case 5: reward = (RewardTO)_input.ReadObject(typeof(RewardTO)); break;
				case 6: systemMessage = (SystemMessageTO)_input.ReadObject(typeof(SystemMessageTO)); break;
				case 7: shieldChanged = (ShieldChangeTO)_input.ReadObject(typeof(ShieldChangeTO)); break;
				case 8: projectDonation = (AllianceProjectDonationNotifcationTO)_input.ReadObject(typeof(AllianceProjectDonationNotifcationTO)); break;
				case 9: projectStatus = (AllianceProjectStatusTO)_input.ReadObject(typeof(AllianceProjectStatusTO)); break;
				case 10: relicBiddingChanged = (RelicBiddingChangedTO)_input.ReadObject(typeof(RelicBiddingChangedTO)); break;
				case 11: relicBiddingLost = (RelicBiddingLostTO)_input.ReadObject(typeof(RelicBiddingLostTO)); break;
				case 12: relicChanged = (RelicChangedTO)_input.ReadObject(typeof(RelicChangedTO)); break;
				case 13: warProgress = (ContestTO)_input.ReadObject(typeof(ContestTO)); break;
				case 14: warProgressUpdate = (WarPlayerProgressUpdateTO)_input.ReadObject(typeof(WarPlayerProgressUpdateTO)); break;
				case 15: membership = (AllianceMembershipRequestTO)_input.ReadObject(typeof(AllianceMembershipRequestTO)); break;
				case 16: troopDonationRequest = (TroopDonationRequestTO)_input.ReadObject(typeof(TroopDonationRequestTO)); break;
				case 17: troopDonation = (TroopDonationTO)_input.ReadObject(typeof(TroopDonationTO)); break;
				case 18: contestState = (ContestTO)_input.ReadObject(typeof(ContestTO)); break;
				case 19: guardianModeActive = _input.ReadBool(); break;
				case 20: eventScore = (EventScoreTO)_input.ReadObject(typeof(EventScoreTO)); break;
				case 21: alliance = (AllianceTO)_input.ReadObject(typeof(AllianceTO)); break;
				case 22: battleResult = (BattleResultTO)_input.ReadObject(typeof(BattleResultTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(id)) _output.Write(1, id);
			if (type != 0) _output.Write(2, (uint)type);
			// A zero timestamp is left off and reads back as zero. It is read with ReadLongZ,
			// which pairs with this WriteZ.
			if (timestamp != 0) _output.WriteZ(3, timestamp);
			_output.Write(4, chat);
			_output.Write(5, reward);
			_output.Write(6, systemMessage);
			_output.Write(7, shieldChanged);
			_output.Write(8, projectDonation);
			_output.Write(9, projectStatus);
			_output.Write(10, relicBiddingChanged);
			_output.Write(11, relicBiddingLost);
			_output.Write(12, relicChanged);
			_output.Write(13, warProgress);
			_output.Write(14, warProgressUpdate);
			_output.Write(15, membership);
			_output.Write(16, troopDonationRequest);
			_output.Write(17, troopDonation);
			_output.Write(18, contestState);
			if (guardianModeActive) _output.Write(19, guardianModeActive);
			_output.Write(20, eventScore);
			_output.Write(21, alliance);
			_output.Write(22, battleResult);
		}
	}
}
