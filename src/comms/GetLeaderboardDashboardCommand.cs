/*
 * Builds the leaderboard-dashboard request and also produces generated leaderboard data for
 * running without a server. Execute attaches an empty ReqLeaderboardDashboard to the outgoing
 * request. The two static builders fill a LeaderboardDataTO with either player rows or alliance
 * rows. Positions, scores and flags in those rows come from the row index and from a seed taken
 * once per run, so flags differ between runs but stay the same within one.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using com.torvinex.wolf.commands;
using IEnumerator = System.Collections.IEnumerator;

namespace comms
{
    internal class GetLeaderboardDashboardCommand : WolfServiceCommand
    {
        public int Count = 3;

        public GetLeaderboardDashboardCommand()
        {
        }

        /// <summary>
        /// The dashboard request carries no parameters; assigning the empty object to
        /// req.leaderboardDashboard is what puts this call into the outgoing request.
        /// </summary>
        protected override void Execute(WolfServiceReq req)
        {
            var reqLeaderboardDashboard = new ReqLeaderboardDashboard();
            req.leaderboardDashboard = reqLeaderboardDashboard;
        }

        /// <summary>
        /// Keeps the low 16 bits of the file time at first use, so the value is between 0 and 65535
        /// and changes from run to run; both builders add it to per-row values when choosing flags.
        /// </summary>
        private static int seed = (int)(DateTime.Now.ToFileTime() & 0xFFFF);

        /// <summary>
        /// Returns up to Count player rows starting at Offset, with myPosition fixed at 1234 and a
        /// myItem row built from the signed-in user's profile.
        /// </summary>
        public static LeaderboardDataTO CreateMockedData(LeaderboardType type, int Count, int Offset = 0)
        {
            var to = new LeaderboardDataTO();
            to.myPosition = 1234;
            to.type = type;
            var items = new List<PlayerLeaderBoardItemTO>();
            // The guard tests Offset + Count, not Offset + i, so once that sum reaches 100 no rows
            // are made: Count 10 with Offset 95 gives an empty list, while Offset 89 gives ten
            // rows.
            for (int i = 0; i < Count && Offset + Count < 100; i++)
            {
                var item = new PlayerLeaderBoardItemTO();
                int index = Offset + i;
                // position is the absolute rank (Offset 20, i 0 gives 21), while rewardPosition
                // and score restart at each call's first row: i 0 scores 1000000, i 1 scores
                // 500000, i 3 scores 250000.
                item.position = index + 1;
                item.rewardPosition = i + 1;
                item.score = 1000000 / (i + 1);
                // alSeed mixes the run seed, the absolute index and the leaderboard type; alSeed ^
                // (alSeed >> 12) folds its upper bits into the lower ones before an alliance flag
                // is picked, while the personal flag depends on the index alone.
                int alSeed = seed + index + (int)type;
                item.player = new com.torvinex.wolf.model.PlayerTO
                {
                    alliance = new com.torvinex.wolf.model.AllianceTO
                    {
                        id = "alliance" + index, 
                        name = "Alliance " + index, 
                        flag = ConfigUtils.RandomAllianceFlag(alSeed ^ (alSeed >> 12))
                    }, 
                    profile = new com.torvinex.wolf.model.ProfileTO
                    {
                        clide = "CLIDE" + index, 
                        name = NameGen.MakeName(),
                        flag = ConfigUtils.RandomPersonalFlag(index)
                    }
                };
                items.Add(item);
            }
            // Passes the array field by ref so the helper can replace it with one that also holds
            // the built rows.
            ArrayUtils.AddToArray(ref to.items, items);


            // The next snapshot is announced one minute (60 × 1000 ms) after the current server
            // time.
            to.nextExpectedSnapshotTime = ServerTime.NowMs + (60 * 1000);
            
            //-- myItem
            to.myItem = new com.torvinex.wolf.model.PlayerLeaderBoardItemTO();
            // The user's own row; alliance is null when the user is in no alliance, and position,
            // rewardPosition and score are fixed values.
            to.myItem.player = new PlayerTO
            {
                profile = new ProfileTO{ clide = UserProfile.Current.Clide, name = UserProfile.Current.Name, flag = UserProfile.Current.Info.Flag },            
                alliance = UserProfile.Current.InAlliance ? UserProfile.Current.Alliance.PopulateToTO() : null
            };
            to.myItem.position = 10;
            to.myItem.rewardPosition = 10;
            to.myItem.score = 100000;
            
            return to;
        }

        /// <summary>
        /// Alliance rows go into allianceItems instead of items, under the same Count/Offset limit
        /// as CreateMockedData, and no myItem is set.
        /// </summary>
        public static LeaderboardDataTO CreateMockedAllianceData(LeaderboardType type, int Count, int Offset = 0)
        {
            var to = new LeaderboardDataTO();
            to.myPosition = 1234;
            to.type = type;
            var items = new List<AllianceSearchTO>();
            for (int i = 0; i < Count && Offset + Count < 100; i++)
            {
                int index = Offset + i;
                int alSeed = seed + index + (int)type;
                var item = new AllianceSearchTO();
                // Honor and wars won fall off as 1/(i+1) and level equals i, so each call's first
                // row has the highest values; here the flag uses alSeed directly, without the
                // shift-fold used for player rows.
                item.alliance = new AllianceTO
                {
                    id = index.ToString(), 
                    name = "Alliance " + index,
                    honor = 100000 / (i + 1), 
                    level = i, 
                    modifyTime = (ulong)ServerTime.Instance.GetCurrentTimeLong(), 
                    warsWon = 87654 / (i + 1), 
                    flag = ConfigUtils.RandomAllianceFlag(alSeed) 
                };
                items.Add(item);
            }
            ArrayUtils.AddToArray(ref to.allianceItems, items);
            
            return to;
        }
    }
}
