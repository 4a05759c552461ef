/*
 * Gives a fresh player a game config holding one requirement with id "req", sets up only the state
 * that requirement reads, and checks Requirements.Eval through a RequirementContext for that
 * player. Some requirements read a battle world or an alliance rather than the profile. Those
 * tests build a PVPWorldSetup or an Alliance and set the static TileWorld.Primary, putting it back
 * to null in finally. Most theories place a met and an unmet case on either side of the bound
 * being tested.
 */
using System.Collections.Generic;
using com.torvinex.wolf.config;
using com.torvinex.wolf.liveconfig;
using com.torvinex.wolf.model;
using Xunit;

namespace Tests
{
    /// <summary>Configured requirements checked through Requirements.Eval against the player's state, met and unmet.</summary>
    [Collection("Engine")]
    public class RequirementTests
    {
        /// <summary>A fresh player with the requirement configured (id "req") in the game config.</summary>
        static UserProfile Start(RequirementTemplate requirement, GameConfig config = null)
        {
            // The id is forced to "req" so Met can find the requirement whatever the caller set.
            requirement.id = "req";
            config = config ?? new GameConfig();
            // Replaces any requirements the caller's config already had, so "req" is the only one.
            config.requirements = new[] { requirement };
            // Clears a world an earlier test may have left, since several requirements read
            // TileWorld.Primary.
            TileWorld.Primary = null;
            var profile = Fresh.Start(config);
            // Matches the clide of the player entry in the contest test, so that progress belongs
            // to this player.
            profile.Clide = "me";
            return profile;
        }

        static bool Met(UserProfile profile)
        {
            // Looks the requirement up in the shared config on every call, so in-place edits such
            // as the mana test's range changes are seen.
            return Requirements.Eval(Config.Shared.GetRequirementById("req"), new RequirementContext(profile));
        }

        static IntRange Range(int min, int max) { return new IntRange { min = min, max = max }; }

        /// <summary>
        /// Two titans of different elements, shared by the titan requirement tests.
        /// </summary>
        static GameConfig Titans()
        {
            return new GameConfig
            {
                titans = new[]
                {
                    new TitanTemplate { id = "fire", elementType = TitanElementType.TitanElementFire },
                    new TitanTemplate { id = "ice", elementType = TitanElementType.TitanElementIce }
                }
            };
        }

        [Theory]
        [InlineData("ice", "ice", true)]
        [InlineData("ice", "fire", false)]
        [InlineData(null, "ice", false)]
        public void TheSelectedTitanIsTheOneAsked(string owned, string asked, bool met)
        {
            var profile = Start(new TitanSelectedRequirement { titan_id = asked }, Titans());
            // Giving a titan level 1 is what selects it in these cases. With no titan set, asking
            // for "ice" fails.
            if (owned != null)
                profile.Titans.SetTitanLevel(owned, 1);
            Assert.Equal(met, Met(profile));
        }

        [Theory]
        [InlineData("ice", TitanElementType.TitanElementIce, true)]
        [InlineData("fire", TitanElementType.TitanElementIce, false)]
        public void TheSelectedTitanHasTheElementAsked(string owned, TitanElementType element, bool met)
        {
            var profile = Start(new TitanElementRequirement { elementType = element }, Titans());
            profile.Titans.SetTitanLevel(owned, 1);
            Assert.Equal(met, Met(profile));
        }

        [Fact]
        public void TheTitanOfTheBattleBeingSetUpCountsOverTheSavedOne()
        {
            var profile = Start(new TitanSelectedRequirement { titan_id = "ice" }, Titans());
            profile.Titans.SetTitanLevel("fire", 1);
            // Load(true) gives the profile its World, whose layout the PvP setup copies.
            profile.Load(true);
            // An empty PlayerProfile fills seat 0 and this player takes seat 1.
            var setup = new PVPWorldSetup("b1", profile.World.Factory.PopulateLayoutTO(null),
                new List<WorldPlayerInfo> { new WorldPlayerInfo(0, new PlayerProfile()), new WorldPlayerInfo(1, profile) });
            setup.TitanGiven = Config.Shared.GetTitanById("ice");
            try
            {
                // The saved state has fire, yet ice given to the battle meets the requirement.
                // Switching the attacker's titan to fire then fails it, so the battle's titan wins
                // over the profile's.
                TileWorld.Primary = new TileWorld(setup);
                Assert.True(Met(profile));
                TileWorld.Primary.AttackerState.ChangeTitan(Config.Shared.GetTitanById("fire"), 1, null);
                Assert.False(Met(profile));
            }
            finally
            {
                TileWorld.Primary = null;
            }
        }

        /// <summary>
        /// Rows: 2 squads in [2,2] are met and not in [3,5]. "archers" matches the archer troop's
        /// upgrade path while "knights" does not. A size range of [5,5] fits the five-slot banner
        /// and [6,9] does not. With requireAllSquadsFilled, one squad for the two camps fails and
        /// two pass.
        /// </summary>
        [Theory]
        [InlineData(2, "", 2, 2, 0, 0, false, true)]
        [InlineData(2, "", 3, 5, 0, 0, false, false)]
        [InlineData(1, "archers", 1, 1, 0, 0, false, true)]
        [InlineData(1, "knights", 1, 1, 0, 0, false, false)]
        [InlineData(1, "", 1, 1, 5, 5, false, true)]
        [InlineData(1, "", 1, 1, 6, 9, false, false)]
        [InlineData(1, "", 1, 1, 0, 0, true, false)]
        [InlineData(2, "", 2, 2, 0, 0, true, true)]
        public void SelectedSquadsAreCountedByTroopTypeAndSize(int squads, string troopType, int min, int max, int sizeMin, int sizeMax, bool allFilled, bool met)
        {
            var config = new GameConfig
            {
                troops = new[] { new TroopTemplate { id = "archer", upgradePath_id = "archers" } },
                banners = new[] { new BannerTemplate { id = "flag", numTroopSlots = 5 } },
                buildings = new[] { new BuildingTemplate { id = "camp", width = 2, height = 2, banner_id = "flag" } }
            };
            var profile = Start(new SquadSelectedRequirement
            {
                numberOfSquads = Range(min, max), troopType_id = troopType, requireAllSquadsFilled = allFilled,
                squadSize = sizeMax > 0 ? Range(sizeMin, sizeMax) : null
            }, config);
            profile.Load(true);
            var world = profile.World;
            for (int i = 0; i < 2; i++)
                world.Factory.Add(Config.Shared.GetBuildingById("camp"), world.Owners.UserOwner, world.Factory.GenerateId(), 4 + 3 * i, 4);
            var saved = new List<BattleSquadTO>();
            for (int i = 0; i < squads; i++)
                saved.Add(new BattleSquadTO { squardId = i + 1, deployType = BattleSquadTO.DeployType.TroopPortal, troopConfigId = "archer", bannerConfigId = "flag" });
            profile.Troops.SaveBattleSetup(new BattleSetupTO { squads = saved.ToArray() });
            Assert.Equal(met, Met(profile));
        }

        [Fact]
        public void ABoostUsedInTheBattleMeetsTheBattleBoostRequirement()
        {
            // Fails with no battle world, still fails in a battle with no boost used, and is met
            // once the attacker adds one.
            var profile = Start(new BattleBoostRequirement(), new GameConfig { boosts = new[] { new BaseBoost { id = "boost" } } });
            Assert.False(Met(profile));
            profile.Load(true);
            var setup = new PVPWorldSetup("b1", profile.World.Factory.PopulateLayoutTO(null),
                new List<WorldPlayerInfo> { new WorldPlayerInfo(0, new PlayerProfile()), new WorldPlayerInfo(1, profile) });
            try
            {
                TileWorld.Primary = new TileWorld(setup);
                Assert.False(Met(profile));
                TileWorld.Primary.AttackerState.AddBoost(Config.Shared.GetBoostById("boost"));
                Assert.True(Met(profile));
            }
            finally
            {
                TileWorld.Primary = null;
            }
        }

        [Theory]
        [InlineData(TitanElementType.TitanElementIce, true)]
        [InlineData(TitanElementType.TitanElementDeath, false)]
        public void OwningAMaterialOfTheElementMeetsTheMaterialRequirement(TitanElementType element, bool met)
        {
            // The only material, "shard", is ice, so owning one meets an ice requirement but not a
            // death one. Owning none meets neither.
            var config = new GameConfig { enhanceMaterials = new[] { new EnhanceMaterialTemplate { id = "shard", materialElement = TitanElementType.TitanElementIce } } };
            var profile = Start(new MaterialRequirement { materialElement = element }, config);
            Assert.False(Met(profile));
            profile.Inventory.Items = new[] { new InventoryItemTO { reward = new MaterialReward { material_id = "shard" }, count = 1 } };
            Assert.Equal(met, Met(profile));
        }

        [Theory]
        [InlineData(false, 0.1f, 0.3f, true)]
        [InlineData(true, 0.5f, 1f, true)]
        [InlineData(false, 0.5f, 1f, false)]
        public void PlayerAndAlliancePerksAddUpToTheModifierValue(bool inAlliance, float min, float max, bool met)
        {
            // The player's own perk gives 0.2, and alliance membership adds 0.4 for 0.6. Rows: 0.2
            // lies in [0.1,0.3], 0.6 lies in [0.5,1], and 0.2 alone misses [0.5,1].
            var config = new GameConfig
            {
                perks = new PerkTemplate[]
                {
                    new ValueModifierPerk { id = "gold", perkType = PerkModifierType.OffensiveGoldBonus, value = 0.2f },
                    new ValueModifierPerk { id = "gold2", perkType = PerkModifierType.OffensiveGoldBonus, value = 0.4f }
                }
            };
            var profile = Start(new PerkModifierRequirement { perkModifier = PerkModifierType.OffensiveGoldBonus, valueRange = new FloatRange { min = min, max = max } }, config);
            profile.Perks.Add(new[] { "gold" });
            if (inAlliance)
            {
                var alliance = new Alliance("a1");
                alliance.Perks.Add(new[] { "gold2" });
                // A member added with no role still brings the alliance's perks into the sum.
                alliance.Members.Add(profile, null);
            }
            Assert.Equal(met, Met(profile));
        }

        [Fact]
        public void APerkWhoseRequirementAsksForItsOwnModifierStaysInactive()
        {
            // The perk is gated by "req" itself. Its 0.2 would meet [0.1,1] only if the perk were
            // active, and the evaluation ends false, so the perk never counts toward its own
            // requirement.
            var config = new GameConfig { perks = new PerkTemplate[] { new ValueModifierPerk { id = "gold", perkType = PerkModifierType.OffensiveGoldBonus, value = 0.2f, requirement_id = "req" } } };
            var profile = Start(new PerkModifierRequirement { perkModifier = PerkModifierType.OffensiveGoldBonus, valueRange = new FloatRange { min = 0.1f, max = 1f } }, config);
            profile.Perks.Add(new[] { "gold" });
            Assert.False(Met(profile));
        }

        [Theory]
        [InlineData(true, false, true)]
        [InlineData(false, false, false)]
        [InlineData(true, true, false)]
        public void AQuestNeitherShownNorDoneIsHidden(bool hidden, bool completed, bool met)
        {
            // Rows: a hidden quest not completed is met. A quest that is not hidden fails. A
            // hidden quest that was completed fails.
            var config = new GameConfig { quests = new[] { new QuestTemplate { id = "q1", hidden = hidden } } };
            var profile = Start(new QuestStateRequirement { quest_id = "q1", state = QuestStates.Hidden }, config);
            if (completed)
                profile.Quests.AddCompletedQuest(new CompletedQuestTO { id = "q1" });
            Assert.Equal(met, Met(profile));
        }

        [Theory]
        [InlineData(ContestType.War, "s2", 0, 1, 3, true)]
        [InlineData(ContestType.War, "s2", 0, 3, 3, false)]
        [InlineData(ContestType.RelicWar, "s2", 0, 0, 0, false)]
        [InlineData(ContestType.War, "s1", 1, 0, 0, false)]
        [InlineData(ContestType.War, "s2", 1, 0, 0, true)]
        public void TheContestOfTheTypeAtTheStagesAskedIsPlayedFewerTimesThanTheCap(ContestType type, string stageId, int requiredStage, int played, int cap, bool met)
        {
            // Only s2 carries stage type 1; s1 and s3 keep the default.
            var config = new GameConfig
            {
                contests = new[]
                {
                    new ContestTemplate
                    {
                        id = "war", type = ContestType.War,
                        stages = new[] { new ContestStage { id = "s1" }, new ContestStage { id = "s2", type = (ContestStageType)1 }, new ContestStage { id = "s3" } }
                    }
                }
            };
            // A requiredStage of 0 means no stage restriction, which is given as an empty array.
            var stages = requiredStage > 0 ? new[] { (ContestStageType)requiredStage } : new ContestStageType[0];
            var profile = Start(new ContestRequirement { contestType = type, maxTimesPlayed = (uint)cap, requiredStages = stages }, config);
            // Before any contest state is known, the requirement fails.
            Assert.False(Met(profile));
            // The played count goes in as wins with no losses. Rows: 1 play under a cap of 3 is
            // met and 3 plays at a cap of 3 fail. A RelicWar requirement does not match this war
            // contest. Requiring stage type 1 fails at s1 and is met at s2.
            profile.Contests.UpdateState(new ContestTO
            {
                id = "c1", contestTemplateId = "war", stageId = stageId,
                players = new[] { new WarPlayerProgressTO { clide = "me", wins = played, losses = 0 } }
            }, ContestStateUpdatePeriod.Live);
            Assert.Equal(met, Met(profile));
        }

        [Theory]
        [InlineData(LiveStatus.Live, -1, TimedThemeType.Halloween, true)]
        [InlineData(LiveStatus.Live, 1, TimedThemeType.Halloween, false)]
        [InlineData(LiveStatus.Live, -1, (TimedThemeType)1, false)]
        [InlineData(LiveStatus.Staging, -1, TimedThemeType.Halloween, false)]
        public void ALiveThemeOfTheTypeInsideItsTimeIsRunning(LiveStatus status, int startsInHours, TimedThemeType type, bool met)
        {
            // Rows: a live Halloween theme that started an hour ago and ends in two is met. One
            // starting in an hour fails, asking for another theme type fails, and a staging status
            // fails.
            var profile = Start(new TimedThemeRunningRequirement { themeTypes = new[] { type } });
            ulong now = (ulong)ServerTime.Instance.GetCurrentTimeLong();
            // One hour in milliseconds.
            ulong hour = 3600000;
            Config.LiveHandle.Set(new LiveConfig
            {
                timedThemes = new[] { new TimedTheme { id = "t", themeType = TimedThemeType.Halloween, liveStatus = status, startTime = startsInHours < 0 ? now - hour : now + hour, endTime = now + 2 * hour } }
            });
            try
            {
                Assert.Equal(met, Met(profile));
            }
            finally
            {
                // Resets the live config, so the theme does not stay running for later tests.
                Config.LiveHandle.Set(new LiveConfig());
            }
        }

        /// <summary>The player in alliance "a1" as an officer, with the league level and project states given.</summary>
        static UserProfile InAlliance(RequirementTemplate requirement, int leagueLevel, params AllianceProjectStatusTO[] projects)
        {
            // The wall path has projects at levels 1 and 2. Gate is a separate path.
            var config = new GameConfig
            {
                allianceRoleConfigs = new[] { new AllianceRole { id = "leader" }, new AllianceRole { id = "officer" } },
                allianceProjects = new[]
                {
                    new AllianceProjectTemplate { id = "wall1", upgradePath_id = "wall", level = 1 },
                    new AllianceProjectTemplate { id = "wall2", upgradePath_id = "wall", level = 2 },
                    new AllianceProjectTemplate { id = "gate1", upgradePath_id = "gate", level = 1 }
                }
            };
            var profile = Start(requirement, config);
            // Before the player joins the alliance, each alliance requirement fails.
            Assert.False(Met(profile));
            var alliance = new Alliance("a1");
            alliance.PopulateFromTO(new AllianceTO { id = "a1", level = leagueLevel });
            alliance.Projects.PopulateFromTO(projects);
            alliance.Members.Add(profile, Config.Shared.GetAllianceRoleConfigById("officer"));
            return profile;
        }

        [Theory]
        [InlineData("officer", true)]
        [InlineData("leader", false)]
        public void TheMembersRoleIsTheOneAsked(string role, bool met)
        {
            Assert.Equal(met, Met(InAlliance(new AllianceRoleRequirement { role_id = role }, 0)));
        }

        [Theory]
        [InlineData(3, 5, true)]
        [InlineData(5, 9, false)]
        public void TheAlliancesLeagueLevelIsInRange(int min, int max, bool met)
        {
            // The alliance is league level 4, which lies in [3,5] but below [5,9].
            Assert.Equal(met, Met(InAlliance(new AllianceLeagueLevelRequirement { levelRange = Range(min, max) }, 4)));
        }

        /// <summary>
        /// Rows: wall1 completed is met and wall1 in progress is not. wall1 counts as done once the
        /// wall path is at wall2, even uncompleted. wall2 asked while at wall1 fails. gate1 asked
        /// with only wall progress fails.
        /// </summary>
        [Theory]
        [InlineData("wall1", "wall1", true, true)]
        [InlineData("wall1", "wall1", false, false)]
        [InlineData("wall1", "wall2", false, true)]
        [InlineData("wall2", "wall1", true, false)]
        [InlineData("gate1", "wall2", true, false)]
        public void AProjectIsDoneWhenCompletedOrItsPathHasMovedOn(string asked, string current, bool completed, bool met)
        {
            var profile = InAlliance(new AllianceProjectRequirement { project_id = asked }, 0,
                new AllianceProjectStatusTO { projectTemplateId = current, completed = completed });
            Assert.Equal(met, Met(profile));
        }

        [Fact]
        public void StatHistoryByDayIsNotKeptSoTheRequirementFails()
        {
            // The stat value 5 lies inside 0..100, so the failure comes from the by-day lookup and
            // not from the range.
            var profile = Start(new StatByTimeRequirement { stat_id = "wins", min = 0, max = 100, days = 7 });
            profile.Stats.SetStat("wins", 5);
            Assert.False(Met(profile));
        }

        // Kinds of the first-commit records and predicates the above rest on.

        [Theory]
        [InlineData(5, 5, true)]
        [InlineData(4, 5, false)]
        public void APlayerStatReachesTheValue(int stat, int value, bool met)
        {
            // The stat must reach the value: 5 against 5 is met and 4 is not.
            var profile = Start(new StatRequirement { stat_id = "wins", value = (uint)value });
            profile.Stats.SetStat("wins", stat);
            Assert.Equal(met, Met(profile));
        }

        [Theory]
        [InlineData(true, true, true)]
        [InlineData(false, true, false)]
        [InlineData(false, false, true)]
        public void ASwitchHasTheValueAsked(bool set, bool value, bool met)
        {
            // Rows: a set switch with value true is met. An unset switch fails for true and is met
            // for false, so an unset switch reads as false.
            var profile = Start(new SwitchRequirement { switchId_id = "seen", value = value });
            if (set)
                profile.Info.SetSwitches(new[] { "seen" });
            Assert.Equal(met, Met(profile));
        }

        [Theory]
        [InlineData(3, 3, true)]
        [InlineData(2, 3, false)]
        public void ATitanReachesTheLevel(int level, int minLevel, bool met)
        {
            // Level 3 against a minimum of 3 is met; level 2 falls short.
            var profile = Start(new TitanRequirement { titan_id = "ice", minLevel = (uint)minLevel }, Titans());
            profile.Titans.SetTitanLevel("ice", level);
            Assert.Equal(met, Met(profile));
        }

        [Theory]
        [InlineData(2f, 1f, 3f, true)]
        [InlineData(4f, 1f, 3f, false)]
        public void AWorldVariableLiesInTheRange(float value, float min, float max, bool met)
        {
            var profile = Start(new WorldVariableRequirement { key = "waves", range = new FloatRange { min = min, max = max } });
            // With no world loaded the requirement fails whatever the range.
            Assert.False(Met(profile));
            profile.Load(true);
            try
            {
                // The variable lives on the world's triggers, and the requirement reads it through
                // TileWorld.Primary. Here 2 lies in [1,3] and 4 does not.
                TileWorld.Primary = profile.World;
                profile.World.Triggers.SetVariable("waves", WorldVariableMode.Set, value);
                Assert.Equal(met, Met(profile));
            }
            finally
            {
                TileWorld.Primary = null;
            }
        }

        [Fact]
        public void TheAttackersManaLiesInTheRange()
        {
            var profile = Start(new ManaRequirement { manaRange = Range(0, 0) });
            // The [0,0] range is only for this no-battle check. It is replaced once the attacker's
            // real mana is known.
            Assert.False(Met(profile));
            profile.Load(true);
            var setup = new PVPWorldSetup("b1", profile.World.Factory.PopulateLayoutTO(null),
                new List<WorldPlayerInfo> { new WorldPlayerInfo(0, new PlayerProfile()), new WorldPlayerInfo(1, profile) });
            try
            {
                TileWorld.Primary = new TileWorld(setup);
                int mana = TileWorld.Primary.AttackerState.Mana;
                ((ManaRequirement)Config.Shared.GetRequirementById("req")).manaRange = Range(mana, mana + 1);
                Assert.True(Met(profile));
                ((ManaRequirement)Config.Shared.GetRequirementById("req")).manaRange = Range(mana + 1, mana + 5);
                Assert.False(Met(profile));
            }
            finally
            {
                TileWorld.Primary = null;
            }
        }
    }
}
