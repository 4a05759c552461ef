/*
 * Decodes the answer to one request: its id, its type, a status and one body per response kind
 * under keys 4 to 36. ReadKey sets only the field of the key it meets, so after a read every body
 * the server did not send stays null. Id, type and status are written only when nonzero. All 33
 * bodies are handed to the writer every time, in key order.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>The answer to one request, matched by id, with the body of its type.</summary>
	public class WolfServiceResp : RakshaItem
	{
		/// <summary>
		/// Read with ReadIntZ and written with WriteZ. An id of 0 is not sent and reads back as 0.
		/// </summary>
		public int id;
		/// <summary>
		/// A type of 0 is not written and reads back as 0. Other values travel as unsigned numbers
		/// and are cast back to ReqRepType without a range check.
		/// </summary>
		public ReqRepType type;
		/// <summary>
		/// Uses the unsigned form on both sides. OK is 0, so a response without key 3 reads back as
		/// OK.
		/// </summary>
		public RespStatus status;
		/// <summary>
		/// The body fields take keys from 4 upward in declaration order, each one key higher than
		/// the last, except leaderboardEventRewards.
		/// </summary>
		public RespAttackContestNode attackContestNode;
		public RespChallengeToContest challengeToContest;
		public RespChangeRole changeRole;
		public RespClaimMembership claimMembership;
		public RespConsumePurchase consumePurchase;
		public RespCreateAlliance createAlliance;
		public RespDonateTroop donateTroop;
		public RespEnhanceTitan enhanceTitan;
		public RespFindPlayerToAttack findPlayerToAttack;
		public RespGetAllianceMembers getAllianceMembers;
		public RespGetAllianceProjects getAllianceProjects;
		public RespGetAllRelicWarsState getAllRelicWarsState;
		public RespGetRelicWarState getRelicWarState;
		public RespKickMember kickMember;
		public RespLeaderboard leaderboard;
		/// <summary>
		/// This field is declared among the others but keyed 36, after watchAccessoryToken. The
		/// key, not the declaration order, decides where it sits in the stream.
		/// </summary>
		public RespLeaderboardEventRewardData leaderboardEventRewards;
		public RespOnlineStatus onlineStatus;
		public RespGetPossibleRewards possibleRewards;
		public RespRedeemPromoCode redeemPromoCode;
		public RespReplay replay;
		public RespRequestMembership requestMembership;
		public RespGetCMS respGetCMS;
		public RespSaveBattle respSaveBattle;
		public RespSync respSync;
		public RespStartDailyCampaignBattle startDailyCampaignBattle;
		public RespStartKingdomLeague startKingdomLeague;
		public RespStartPersonalTournament startPersonalTournament;
		public RespStartPurchase startPurchase;
		public RespStartRelicDonations startRelicDonations;
		public RespSyncAllianceMembership syncAllianceMembership;
		public RespUpdateFriends updateFriends;
		public RespVisitPlayer visitPlayer;
		public RespWatchAccessoryToken watchAccessoryToken;

		public WolfServiceResp() {}
		public WolfServiceResp(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				// Keys 1 to 3 are scalars. Keys 4 to 36 each read a nested object of a fixed class
				// into its own field.
				case 1: id = _input.ReadIntZ(); break;
				case 2: type = (ReqRepType)_input.ReadUint(); break;
				case 3: status = (RespStatus)_input.ReadUint(); break;
				// Nothing here checks that the body matches type. A stream holding two bodies
				// fills both fields.
				case 4: attackContestNode = (RespAttackContestNode)_input.ReadObject(typeof(RespAttackContestNode)); break;
				case 5: challengeToContest = (RespChallengeToContest)_input.ReadObject(typeof(RespChallengeToContest)); break;
				case 6: changeRole = (RespChangeRole)_input.ReadObject(typeof(RespChangeRole)); break;
				case 7: claimMembership = (RespClaimMembership)_input.ReadObject(typeof(RespClaimMembership)); break;
				case 8: consumePurchase = (RespConsumePurchase)_input.ReadObject(typeof(RespConsumePurchase)); break;
				case 9: createAlliance = (RespCreateAlliance)_input.ReadObject(typeof(RespCreateAlliance)); break;
				case 10: donateTroop = (RespDonateTroop)_input.ReadObject(typeof(RespDonateTroop)); break;
				case 11: enhanceTitan = (RespEnhanceTitan)_input.ReadObject(typeof(RespEnhanceTitan)); break;
				case 12: findPlayerToAttack = (RespFindPlayerToAttack)_input.ReadObject(typeof(RespFindPlayerToAttack)); break;
				case 13: getAllianceMembers = (RespGetAllianceMembers)_input.ReadObject(typeof(RespGetAllianceMembers)); break;
				case 14: getAllianceProjects = (RespGetAllianceProjects)_input.ReadObject(typeof(RespGetAllianceProjects)); break;
				case 15: getAllRelicWarsState = (RespGetAllRelicWarsState)_input.ReadObject(typeof(RespGetAllRelicWarsState)); break;
				case 16: getRelicWarState = (RespGetRelicWarState)_input.ReadObject(typeof(RespGetRelicWarState)); break;
				case 17: kickMember = (RespKickMember)_input.ReadObject(typeof(RespKickMember)); break;
				case 18: leaderboard = (RespLeaderboard)_input.ReadObject(typeof(RespLeaderboard)); break;
				case 19: onlineStatus = (RespOnlineStatus)_input.ReadObject(typeof(RespOnlineStatus)); break;
				case 20: possibleRewards = (RespGetPossibleRewards)_input.ReadObject(typeof(RespGetPossibleRewards)); break;
				case 21: redeemPromoCode = (RespRedeemPromoCode)_input.ReadObject(typeof(RespRedeemPromoCode)); break;
				// Each body class decodes its own keys inside this nested object, for example
				// RespReplay's keys 1 to 3.
				case 22: replay = (RespReplay)_input.ReadObject(typeof(RespReplay)); break;
				case 23: requestMembership = (RespRequestMembership)_input.ReadObject(typeof(RespRequestMembership)); break;
				case 24: respGetCMS = (RespGetCMS)_input.ReadObject(typeof(RespGetCMS)); break;
				case 25: respSaveBattle = (RespSaveBattle)_input.ReadObject(typeof(RespSaveBattle)); break;
				// The sync body is the largest one, with its own keys 1 to 17.
				case 26: respSync = (RespSync)_input.ReadObject(typeof(RespSync)); break;
				case 27: startDailyCampaignBattle = (RespStartDailyCampaignBattle)_input.ReadObject(typeof(RespStartDailyCampaignBattle)); break;
				case 28: startKingdomLeague = (RespStartKingdomLeague)_input.ReadObject(typeof(RespStartKingdomLeague)); break;
				case 29: startPersonalTournament = (RespStartPersonalTournament)_input.ReadObject(typeof(RespStartPersonalTournament)); break;
				case 30: startPurchase = (RespStartPurchase)_input.ReadObject(typeof(RespStartPurchase)); break;
				case 31: startRelicDonations = (RespStartRelicDonations)_input.ReadObject(typeof(RespStartRelicDonations)); break;
				case 32: syncAllianceMembership = (RespSyncAllianceMembership)_input.ReadObject(typeof(RespSyncAllianceMembership)); break;
				case 33: updateFriends = (RespUpdateFriends)_input.ReadObject(typeof(RespUpdateFriends)); break;
				case 34: visitPlayer = (RespVisitPlayer)_input.ReadObject(typeof(RespVisitPlayer)); break;
				case 35: watchAccessoryToken = (RespWatchAccessoryToken)_input.ReadObject(typeof(RespWatchAccessoryToken)); break;
				// Key 36 is the last case. A body sent under any higher key goes to the default
				// branch and is not kept.
				case 36: leaderboardEventRewards = (RespLeaderboardEventRewardData)_input.ReadObject(typeof(RespLeaderboardEventRewardData)); break;
				// Skipping an unread key keeps the rest of the stream aligned, so later keys still
				// decode.
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (id != 0) _output.WriteZ(1, id);
			if (type != 0) _output.Write(2, (uint)type);
			if (status != 0) _output.Write(3, (uint)status);
			// Bodies are passed without a null check, so ProtoOutput.Write receives every field,
			// including the null ones.
			_output.Write(4, attackContestNode);
			_output.Write(5, challengeToContest);
			_output.Write(6, changeRole);
			_output.Write(7, claimMembership);
			_output.Write(8, consumePurchase);
			_output.Write(9, createAlliance);
			_output.Write(10, donateTroop);
			_output.Write(11, enhanceTitan);
			_output.Write(12, findPlayerToAttack);
			_output.Write(13, getAllianceMembers);
			_output.Write(14, getAllianceProjects);
			_output.Write(15, getAllRelicWarsState);
			_output.Write(16, getRelicWarState);
			_output.Write(17, kickMember);
			_output.Write(18, leaderboard);
			_output.Write(19, onlineStatus);
			_output.Write(20, possibleRewards);
			_output.Write(21, redeemPromoCode);
			_output.Write(22, replay);
			_output.Write(23, requestMembership);
			_output.Write(24, respGetCMS);
			_output.Write(25, respSaveBattle);
			_output.Write(26, respSync);
			_output.Write(27, startDailyCampaignBattle);
			_output.Write(28, startKingdomLeague);
			_output.Write(29, startPersonalTournament);
			_output.Write(30, startPurchase);
			_output.Write(31, startRelicDonations);
			_output.Write(32, syncAllianceMembership);
			_output.Write(33, updateFriends);
			_output.Write(34, visitPlayer);
			_output.Write(35, watchAccessoryToken);
			// Key 36 is written last, matching its place in ReadKey rather than its place among
			// the field declarations.
			_output.Write(36, leaderboardEventRewards);
		}
	}
}
