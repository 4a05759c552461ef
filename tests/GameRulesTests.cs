/*
 * Tests game rules against the engine's shared statics. Fresh.Start resets EngineHost, points its
 * data path at a temp folder for this process, loads a GameConfig and a LangConfig into the Config
 * handles, sets feature flags and mocked comms, and installs an empty UserProfile on
 * Session.Instance. Every test class joins the Engine collection, so no two tests touch these
 * statics at the same time. Command tests call CreateAndEnqueue and read the profile straight
 * after. The other classes cover profile rules, time and text formatting, live events and shop
 * chests, callback queues and environment choice.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.langconfig;
using com.torvinex.wolf.liveconfig;
using com.torvinex.wolf.model;
using comms;
using raksha;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Tests that share the engine, Config and Session statics join this collection and run one at a time.</summary>
    [CollectionDefinition("Engine", DisableParallelization = true)]
    public class EngineCollection { }

    /// <summary>A fresh engine, config and offline session with an empty profile.</summary>
    static class Fresh
    {
        /// <summary>
        /// Order matters: the engine is reset before any static is set. The config is completed
        /// before it is written, because globals, feature and battleConfig go into the bytes with
        /// it. A caller's globals are kept, but feature and battleConfig are always replaced. The
        /// returned profile is the one on the session, so tests read the same object the commands
        /// change.
        /// </summary>
        public static UserProfile Start(GameConfig config = null, LangConfig lang = null)
        {
            EngineHost.Reset();
            // Adding the process id keeps separate test processes from sharing one data folder.
            EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
            config = config ?? new GameConfig();
            config.globals = config.globals ?? new Globals();
            config.feature = new FeatureConfig();
            config.battleConfig = new BattleConfig();
            // Read back through the game root, as the game loads it, so *_id links resolve.
            Config.GameHandle.Set(ProtoInput.FromBytes<GameConfig>(config.ToBytes(), Config.GameHandle.Root));
            // With no lang given, an empty LangConfig is used, so text lookups fall back to their
            // defaults.
            Config.LangHandle.Set(lang ?? new LangConfig());
            GameFeatures.SetInstance(new FeatureFlags());
            // Tests that need the other comms mode set it after Start, as the start-village theory
            // does.
            DeviceSettings.MockedComms = true;
            return Session.Instance.Profile = new UserProfile();
        }

        public static Resource Res(ResourceType type, int amount)
        {
            return new Resource { type = type, amount = amount };
        }
    }

    /// <summary>Commands as the player issues them offline: each applies its change to the profile at once.</summary>
    [Collection("Engine")]
    public class CommandTests
    {
        [Fact]
        public void BuyingAResourceSpendsTheOtherAndCountsGoldSpent()
        {
            var profile = Fresh.Start();
            profile.Resources.Set(ResourceType.Gold, 300);

            // The command class is internal to the game; the shop calls CreateAndEnqueue.
            typeof(UserProfile).Assembly.GetType("comms.BuyResourceCommand").GetMethod("CreateAndEnqueue")
                .Invoke(null, new object[] { Fresh.Res(ResourceType.Premium, 5), Fresh.Res(ResourceType.Gold, 200), null, null });

            // 300 gold minus the 200 spent leaves 100. The 5 premium bought are added, and the 200
            // is counted under gold-spend.
            Assert.Equal(100, profile.Resources.Get(ResourceType.Gold));
            Assert.Equal(5, profile.Resources.Get(ResourceType.Premium));
            Assert.Equal(200, profile.Stats.GetStat("gold-spend"));
        }

        /// <summary>
        /// Loads the profile, then places the building at 4,4 for the user's owner with a fresh id.
        /// The template comes from the shared config that Fresh.Start loaded.
        /// </summary>
        static TileEntity AddBuilding(UserProfile profile, string id)
        {
            profile.Load(true);
            var world = profile.World;
            return world.Factory.Add(Config.Shared.GetBuildingById(id), world.Owners.UserOwner, world.Factory.GenerateId(), 4, 4);
        }

        [Theory]
        [InlineData(1000, 100)]
        [InlineData(60, 60)]
        public void HarvestingAddsWhatWasProducedUpToTheGoldStorage(int storage, int added)
        {
            // The mine makes 1 gold per second with a cap of 500, and the last harvest was 100.5
            // seconds ago. With storage 1000 the test expects 100 gold, without the half second.
            // With storage 60 it expects 60, so the gold storage limits what is added.
            var mine = new BuildingTemplate { id = "mine", width = 2, height = 2, productionResource = ResourceType.Gold, productionResourcePerSec = 1, productionResourceCap = 500, goldStorage = storage };
            var profile = Fresh.Start(new GameConfig { buildings = new[] { mine } });
            var harvester = AddBuilding(profile, "mine").FindComponent<ResourceHarvestEntity>();
            harvester.lastHarvestTime = ServerTime.Now.AddSeconds(-100.5);

            HarvestResourceCommand.CreateAndEnqueue(harvester);

            Assert.Equal(added, profile.Resources.Get(ResourceType.Gold));
            Assert.Equal(added, profile.Stats.GetStat("gold-harvested"));
            // Even when storage cut the amount, nothing is left to collect afterwards, so the rest
            // of the production is not kept for later.
            Assert.Equal(0, harvester.GetResourceAmountForTime(ServerTime.Now));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SellingABuildingRemovesItAndRefundsItsSellValue(bool sellable)
        {
            // goldStorage 1000 leaves room for the refund. Without a sellValue the command changes
            // nothing: no gold is added and the building stays.
            var statue = new BuildingTemplate { id = "statue", width = 1, height = 1, goldStorage = 1000, sellValue = sellable ? Fresh.Res(ResourceType.Gold, 25) : null };
            var profile = Fresh.Start(new GameConfig { buildings = new[] { statue } });
            var building = AddBuilding(profile, "statue");

            SellBuildingCommand.CreateAndEnqueue(building.Building, Config.Shared.GetBuildingById("statue"));

            Assert.Equal(sellable ? 25 : 0, profile.Resources.Get(ResourceType.Gold));
            Assert.Equal(sellable, building.IsRemoved);
        }

        [Fact]
        public void ConsumingAnInventoryRewardAppliesOneUnit()
        {
            var profile = Fresh.Start();
            // The same reward added twice makes one stack of 2. Each consume takes one unit and
            // applies 40 gold, so after two the stack is gone, with 80 gold in total, counted
            // under gold-chest-reward for this Chest-sourced reward.
            var reward = new CurrencyReward { resource = Fresh.Res(ResourceType.Gold, 40), sourceType = RewardSourceType.Chest };
            profile.Inventory.Add(reward);
            profile.Inventory.Add(reward);

            ConsumeInventoryCommand.CreateAndEnqueue(profile, reward);
            Assert.Equal(1, Assert.Single(profile.Inventory.Items).count);
            ConsumeInventoryCommand.CreateAndEnqueue(profile, reward);

            Assert.Empty(profile.Inventory.Items);
            Assert.Equal(80, profile.Resources.Get(ResourceType.Gold));
            Assert.Equal(80, profile.Stats.GetStat("gold-chest-reward"));
            // Consuming from an empty inventory returns null and grants nothing.
            Assert.Null(profile.Inventory.Consume(reward));
            Assert.Equal(80, profile.Resources.Get(ResourceType.Gold));
        }
    }

    /// <summary>Rules of the player's profile: inventory, rewards, titans, shield, start village.</summary>
    [Collection("Engine")]
    public class ProfileTests
    {
        [Fact]
        public void OutsideGuardianModeHonourStopsAtItsThresholdAndInsideItAFallBelowTheDropOutLeavesIt()
        {
            // The threshold is 500 and the drop-out is 400. From 490 honour, adding 20 outside
            // guardian mode adds only 10 and stops at 500. Once the mode is active, the full 20 is
            // added, giving 520. Spending 121 then leaves 399, below 400, which ends enrollment.
            var profile = Fresh.Start(new GameConfig { globals = new Globals { guardianMode = new GuardianModeConfig { guardianModeHonourThreshold = 500, guardianModeDropOutHonourThreshold = 400 } } });
            Config.Features.guardianModeEnabled = new[] { new EnvironmentBool { value = true } };
            profile.Resources.Set(ResourceType.Honour, 490);

            Assert.Equal(10, profile.Resources.Add(ResourceType.Honour, 20));
            profile.GuardianMode.SetActive(true);
            Assert.Equal(20, profile.Resources.Add(ResourceType.Honour, 20));
            // A restart's sync keeps an enrolled player's honour above the threshold.
            var restarted = new UserProfile();
            restarted.PopulateFromTO(profile.PopulateToTO(), false, false);
            Assert.True(restarted.GuardianMode.IsEnrolled);
            Assert.Equal(520, restarted.Resources.Get(ResourceType.Honour));
            profile.Resources.Spend(ResourceType.Honour, 121);
            Assert.False(profile.GuardianMode.IsEnrolled);
            Assert.Equal(399, profile.Resources.Get(ResourceType.Honour));
        }

        [Fact]
        public void EqualRewardsShareOneStackCountedInUnits()
        {
            // Gold chests with quantities 3 and 2 merge into one stack of 5, counted in units
            // rather than entries. The wood chest and the premium reward each stand alone, and the
            // two equal gold rewards share a stack of 2. The stored reward is a different object
            // with quantity 1, while the caller's chest still says 3.
            var inventory = Fresh.Start().Inventory;
            var chest = new ChestReward { chestId_id = "gold-chest", quantity = 3 };

            inventory.Add(chest);
            inventory.Add(new ChestReward { chestId_id = "gold-chest", quantity = 2 });
            inventory.Add(new ChestReward { chestId_id = "wood-chest" });
            inventory.Add(new CurrencyReward { resource = Fresh.Res(ResourceType.Gold, 40) });
            inventory.Add(new CurrencyReward { resource = Fresh.Res(ResourceType.Premium, 40) });
            inventory.Add(new CurrencyReward { resource = Fresh.Res(ResourceType.Gold, 40) });

            Assert.Equal(new[] { 5, 1, 2, 1 }, Array.ConvertAll(inventory.Items, i => i.count));
            Assert.Equal(1, ((ChestReward)inventory.Items[0].reward).quantity);
            Assert.Equal(3, chest.quantity);
        }

        [Theory]
        [InlineData(80, 20)]
        [InlineData(10, 50)]
        public void MithrilRewardsStopAtTheMithrilCap(int owned, int added)
        {
            // The cap of 100 applies to owned mithril. Owning 80, a 50 reward adds only 20; owning
            // 10, it adds the full 50. OwnedMithril and the resource both grow by the amount
            // actually added.
            var profile = Fresh.Start(new GameConfig { globals = new Globals { mithrilCap = 100 } });
            profile.Info.OwnedMithril = owned;

            profile.Records.ApplyReward(new CurrencyReward { resource = Fresh.Res(ResourceType.Mithril, 50) }, profile.Inventory);

            Assert.Equal(owned + added, profile.Info.OwnedMithril);
            Assert.Equal(added, profile.Resources.Get(ResourceType.Mithril));
        }

        [Fact]
        public void ATitanRewardGivesTheTitanOnceThenItsDuplicateMaterial()
        {
            // The first reward grants the titan at level 1 and puts nothing in the inventory. A
            // second reward for an owned titan becomes one MaterialReward for its duplicate
            // material, and the level stays at 1. A reward for an unknown titan adds nothing, so a
            // single item remains.
            var profile = Fresh.Start(new GameConfig
            {
                titans = new[] { new TitanTemplate { id = "ares", duplicateTitanMaterial_id = "ares-shard" } },
                enhanceMaterials = new[] { new EnhanceMaterialTemplate { id = "ares-shard" } },
            });

            profile.Records.ApplyReward(new TitanLevelReward { titan_id = "ares" }, profile.Inventory);
            Assert.Equal(1, profile.Titans.GetTitanLevel("ares"));
            Assert.Empty(profile.Inventory.Items);

            profile.Records.ApplyReward(new TitanLevelReward { titan_id = "ares" }, profile.Inventory);
            profile.Records.ApplyReward(new TitanLevelReward { titan_id = "unknown" }, profile.Inventory);

            Assert.Equal(1, profile.Titans.GetTitanLevel("ares"));
            var item = Assert.Single(profile.Inventory.Items);
            Assert.Equal("ares-shard", Assert.IsType<MaterialReward>(item.reward).material_id);
        }

        [Theory]
        [InlineData(3, true)]
        [InlineData(2, false)]
        public void SpendingStonesFromAFullStoreRestartsTheirRecharge(int held, bool restarts)
        {
            // With stonesHarvestTime set to 5, spending one stone from 3 moves
            // stonesHarvestTimeLong past 5, but spending from 2 does not. Under this config, 3
            // counts as a full store.
            var profile = Fresh.Start();
            profile.Resources.Set(ResourceType.Stones, held);
            profile.profileExtraTo.stonesHarvestTime = 5;

            profile.Resources.Spend(ResourceType.Stones, 1);

            Assert.Equal(restarts, profile.Records.stonesHarvestTimeLong > 5);
        }

        [Fact]
        public void TheNewestFinishedDefenceIsOfferedForReplayOnce()
        {
            var records = Fresh.Start().Records;
            // Builds a defence stamped with the current time, whose replay holds a single input of
            // the given type.
            BattleResultTO Defence(PlayerInputTO.Type input)
            {
                return new BattleResultTO { timestamp = (ulong)ServerTime.NowMs, replay = new BattleReplayTO { inputs = new[] { new PlayerInputTO { type = input } } } };
            }
            // Setting the check time to 1 makes the defence newer than the last check. A replay
            // that only ended is offered once, and a second call returns null.
            records.lastDefenceCheckTime = 1;
            records.RecentDefences.Add(Defence(PlayerInputTO.Type.Ended));

            Assert.Same(records.RecentDefences[0], records.TryGetAutoReplayableDefence());
            Assert.Null(records.TryGetAutoReplayableDefence());

            // The check time is put back, but the newest defence's input is DeploySquad, so
            // nothing is offered.
            records.lastDefenceCheckTime = 1;
            records.RecentDefences.Add(Defence(PlayerInputTO.Type.DeploySquad));
            Assert.Null(records.TryGetAutoReplayableDefence());
        }

        [Fact]
        public void TitanStarsRiseWhileBothLevelAndWinsAreReached()
        {
            // Star templates need level 3, 5 and 9, each with 2 wins. At level 6 with one win the
            // stars do not rise. After a second win they reach 3, and the level 9 template is
            // never reached.
            var stars = new[] { new TitanStarTemplate(), new TitanStarTemplate { titanLevel = 3, battlesWon = 2 }, new TitanStarTemplate { titanLevel = 5, battlesWon = 2 }, new TitanStarTemplate { titanLevel = 9, battlesWon = 2 } };
            var profile = Fresh.Start(new GameConfig
            {
                titans = new[] { new TitanTemplate { id = "ares", masteryPath_id = "path" } },
                titanMasteryPaths = new[] { new TitanMasteryPath { id = "path", stars = stars } },
            });
            var titan = Config.Shared.GetTitanById("ares");
            profile.Titans.SetTitanLevel("ares", 6);
            profile.Titans.IncrementTitanStars("ares");
            TitanUtils.AddOffenceWon(titan);

            Assert.False(TitanUtils.TryIncreaseStars(titan));
            TitanUtils.AddOffenceWon(titan);
            Assert.True(TitanUtils.TryIncreaseStars(titan));
            Assert.Equal(3, profile.Titans.GetTitanStars("ares"));
        }

        [Theory]
        [InlineData(NotificationPeriod.Live, 1800000000000L, true)]
        [InlineData(NotificationPeriod.Live, 0L, false)]
        [InlineData(NotificationPeriod.Historic, 1800000000000L, false)]
        public void OnlyALiveShieldNotificationWithAnExpirySetsTheShield(NotificationPeriod period, long expiry, bool changes)
        {
            // Only a Live notification with a nonzero expiry changes ShieldExpiryTime, converted
            // by UnixTimeStampToDateTime. An expiry of 0 or a Historic period keeps the earlier
            // time.
            var profile = Fresh.Start();
            var before = new DateTime(2024, 5, 1);
            profile.Records.ShieldExpiryTime = before;
            var notification = new ShieldChangedNotification { Profile = profile };

            notification.PopulateFromTo(new NotificationTO { type = NotificationType.ShieldChanged, shieldChanged = new ShieldChangeTO { shieldExpiry = expiry } });
            notification.OnAdded(period);

            Assert.Equal(changes ? DateUtils.UnixTimeStampToDateTime(expiry) : before, profile.Records.ShieldExpiryTime);
        }

        [Theory]
        [InlineData(150.5, false, "2h 30m")]
        [InlineData(-5, false, null)]
        [InlineData(-5, true, "Shield down")]
        [InlineData(-1e9, true, null)]
        public void TheShieldSymbolShowsTimeLeftOrExpiry(double minutesLeft, bool expiredText, string shown)
        {
            // 150.5 minutes left shows as 2h 30m. Five minutes past expiry shows the
            // shield-expired text only if that translation exists, otherwise the label is hidden.
            // An expiry far in the past hides it either way. When the expiry is then moved 10
            // minutes ahead, the next frame shows the label again, so hiding is not permanent.
            var lang = new LangConfig { translations = expiredText ? new[] { new Translation { id = "shield-expired", text = "Shield down" } } : new Translation[0] };
            var profile = Fresh.Start(lang: lang);
            profile.Records.ShieldExpiryTime = ServerTime.Now.AddMinutes(minutesLeft);
            var symbol = new GameObject("shield").AddComponent<ShieldExpirySymbol>();
            symbol.InternalTimeLbl = symbol.gameObject.AddComponent<UILabel>();

            EngineHost.RunFrame();

            Assert.Equal(shown != null, symbol.InternalTimeLbl.enabled);
            if (shown != null) Assert.Equal(shown, symbol.InternalTimeLbl.text);

            profile.Records.ShieldExpiryTime = ServerTime.Now.AddMinutes(10);
            EngineHost.RunFrame();
            Assert.True(symbol.InternalTimeLbl.enabled);
        }

        [Theory]
        [InlineData(false, true, "start-2-a")]
        [InlineData(true, true, "start3")]
        [InlineData(true, false, "start-2-a")]
        public void TheStartVillageFollowsTheTutorialGroupUnlessATestOverrideLevelExists(bool mocked, bool overrideLevelExists, string expected)
        {
            // Tutorial group 2 gives start-2-a. The override group 3 is used only when comms are
            // mocked and a campaign level start3 exists; otherwise the village stays start-2-a.
            Fresh.Start(new GameConfig
            {
                globals = new Globals { abTestTrackerTutorialGroup = 2 },
                campaignLevels = new[] { new CampaignLevel { id = overrideLevelExists ? "start3" : "start4" } },
            });
            DeviceSettings.MockedComms = mocked;
            GameFeatures.SetInstance(new FeatureFlags { Features_OverrideTutorialGroup = 3 });

            Assert.Equal(expected, Config.GetDefaultVillageId());
        }
    }

    /// <summary>Times and texts: server clock, translations, duration texts.</summary>
    [Collection("Engine")]
    public class TimeAndTextTests
    {
        [Fact]
        public void ServerTimeKeepsTheServerOffsetAndTheDebugShift()
        {
            // The server time is set one hour ahead of UtcNow, and 10 debug minutes are added on
            // top. The range allows a few seconds for the test's own run time. Converting a local
            // time to server time and back returns the same local time, both as a DateTime and
            // through a Unix ms timestamp.
            var time = new ServerTime();
            var server = DateTime.UtcNow.AddHours(1);
            time.AddDebugMinutes(10);
            time.SetCurrentTime(DateUtils.DateTimeToUnixMSTimestamp(server));

            Assert.InRange(time.GetCurrentTime(), server.AddMinutes(10).AddSeconds(-1), server.AddMinutes(10).AddSeconds(5));
            var local = new DateTime(2024, 1, 1);
            Assert.Equal(local, time.ServerToLocalTime(time.LocalToServerTime(local)));
            Assert.Equal(local, time.ServerToLocalTime(DateUtils.DateTimeToUnixMSTimestamp(time.LocalToServerTime(local))));
        }

        [Theory]
        [InlineData("greet", null, "Hello Ann")]
        [InlineData("missing", "Bye [name]", "Bye Ann")]
        [InlineData("missing", null, "missing")]
        public void TextsComeFromTheLanguageConfigElseTheFallbackElseTheId(string id, string fallback, string expected)
        {
            // greet is found and its [name] placeholder is filled from the dictionary. A missing
            // id uses the fallback, also filled, and with no fallback the id itself is returned.
            // HasTran is true only for ids in the language config.
            Fresh.Start(lang: new LangConfig { translations = new[] { new Translation { id = "greet", text = "Hello [name]" } } });

            Assert.Equal(expected, SALang.Tran(id, new Dictionary<string, string> { { "name", "Ann" } }, fallback));
            Assert.Equal(id == "greet", SALang.HasTran(id));
        }

        [Theory]
        [InlineData(2, 0, 0, 5, "2d")]
        [InlineData(1, 5, 30, 0, "1d 5h")]
        [InlineData(0, 1, 30, 9, "1h 30m")]
        [InlineData(0, 2, 0, 9, "2h")]
        [InlineData(0, 0, 5, 7, "5m 7s")]
        [InlineData(0, 0, 0, 45, "45s")]
        [InlineData(0, 0, 0, -1, "-")]
        public void FriendlyDurationsShowTheTwoLargestUnits(int d, int h, int m, int s, string expected)
        {
            // At most two units are shown, starting from the largest nonzero one, and a zero
            // smaller unit is left out: 2d 0h 0m 5s gives 2d, and 2h 0m 9s gives 2h. A negative
            // span gives the text passed in, here -.
            Fresh.Start();
            Assert.Equal(expected, DateUtils.CreateFriendlyTimeSpanString(new TimeSpan(d, h, m, s), "-"));
        }

        [Theory]
        [InlineData(true, false, 1, 3, "27:04:05")]
        [InlineData(false, true, 1, 3, "1d:03:04:05")]
        [InlineData(false, false, 1, 3, "01:03:04:05")]
        [InlineData(false, false, 0, 0, "04:05")]
        [InlineData(false, false, -1, 0, "00:00")]
        public void ClockDurationsFoldOrShowDays(bool daysToHours, bool dayMark, int d, int h, string expected)
        {
            // Minutes and seconds are always 04:05. With daysToHours, days fold into hours, so 1d
            // 3h gives 27. With dayMark a day shows as 1d:, otherwise as a padded 01:. Zero days
            // and hours give just mm:ss, and a negative span gives 00:00.
            Fresh.Start();
            Assert.Equal(expected, DateUtils.CreateDigitsTimeSpanString(new TimeSpan(d, h, 4, 5), daysToHours, dayMark));
        }
    }

    /// <summary>Live events and shop chests, session callback queues, environment choice.</summary>
    [Collection("Engine")]
    public class LiveAndSessionTests
    {
        [Theory]
        [InlineData(false, LiveStatus.Live, 100UL, false, true)]
        [InlineData(false, LiveStatus.Live, 200UL, false, true)]
        [InlineData(false, LiveStatus.Live, 201UL, false, false)]
        [InlineData(false, LiveStatus.Live, 99UL, false, false)]
        [InlineData(true, LiveStatus.Live, 900UL, false, true)]
        [InlineData(false, LiveStatus.Staging, 150UL, false, false)]
        [InlineData(false, LiveStatus.Staging, 150UL, true, true)]
        [InlineData(true, LiveStatus.Retired, 150UL, true, false)]
        public void AShopChestIsOfferedInsideItsWindowWhenLive(bool permanent, LiveStatus status, ulong time, bool allowStaging, bool enabled)
        {
            // The window runs from 100 to 200 and includes both ends: 100 and 200 are on, 99 and
            // 201 are off. A permanent chest ignores the window, so 900 is on. Staging counts only
            // with allowStaging, and Retired is off even for a permanent chest with staging
            // allowed.
            var chest = new ShopChestConfig { permanent = permanent, liveStatus = status, startTime = 100, endTime = 200 };
            Assert.Equal(enabled, ResourceDropEventUtils.IsLiveChestEnabled(chest, time, allowStaging));
        }

        [Theory]
        [InlineData(true, true, 5)]
        [InlineData(true, false, 10)]
        [InlineData(false, true, 10)]
        public void AChestOnSaleCostsItsSalePrice(bool sale, bool hasSaleCost, int cost)
        {
            // The sale price is used only when sale is set and a saleCost exists; otherwise the
            // chest costs 10.
            var chest = new ShopChestConfig { sale = sale, cost = Fresh.Res(ResourceType.Premium, 10), saleCost = hasSaleCost ? Fresh.Res(ResourceType.Premium, 5) : null };
            Assert.Equal(cost, ResourceDropEventUtils.GetLiveChestCost(chest).amount);
        }

        [Theory]
        [InlineData(150UL, ulong.MaxValue, "a")]
        [InlineData(250UL, ulong.MaxValue, "a")]
        [InlineData(450UL, ulong.MaxValue, "b")]
        [InlineData(450UL, 40UL, null)]
        [InlineData(50UL, ulong.MaxValue, null)]
        [InlineData(550UL, ulong.MaxValue, "b")]
        public void AResourceShowsTheEventVisibleNowElseTheLatestEnded(ulong time, ulong thresh, string expected)
        {
            Fresh.Start();
            // Each event stays visible for 100 after its start.
            PointsEvent Event(string id, ulong start, ResourceType type = ResourceType.EventResource1, bool drops = true, LiveStatus status = LiveStatus.Live)
            {
                return new PointsEvent { id = id, visibleStartTime = start, visibleEndTime = start + 100, resourceType = type, hasResourceDrop = drops, liveStatus = status };
            }
            // a runs from 100 to 200 and b from 300 to 400. The others must never match: one has
            // no drops, one is a draft, one is for another resource, and one has not started. At
            // 150, a is visible. At 250, the latest ended event is a, and at 450 and 550 it is b.
            // At 50 none has ended, and with thresh 40 the query at 450 returns null.
            Config.LiveHandle.Set(new LiveConfig { pointsEvents = new[] { Event("a", 100), Event("b", 300), Event("no-drops", 500, drops: false), Event("draft", 500, status: LiveStatus.Draft), Event("other", 0, ResourceType.Gold), Event("later", 700) } });

            var found = ResourceDropEventUtils.GetCurrentEventForResource(ResourceType.EventResource1, time, thresh);

            Assert.Equal(expected, found == null ? null : found.id);
        }

        [Fact]
        public void QueuedCallbacksRunOnceEachLowestPriorityFirst()
        {
            Fresh.Start();
            // Canvas callbacks are queued with a at priority 100, b at 10, and c at the default
            // priority. QueueCanvasUnique adds no second b, and popping until false runs c, b, a,
            // lowest first. The IAP and ordinary non-battle queues pop separately, each returning
            // false once empty.
            var queues = new SessionCallbackQueues();
            var ran = new List<string>();
            Action a = () => ran.Add("a"), b = () => ran.Add("b"), c = () => ran.Add("c");
            queues.QueueCanvas(a, 100);
            queues.QueueCanvas(b, 10);
            queues.QueueCanvasUnique(b);
            queues.QueueCanvas(c);
            while (queues.PopCanvasQueue(null)) { }
            queues.QueueNonBattle(a, iap: true);
            queues.QueueNonBattle(b, priority: 5);

            Assert.True(queues.PopNonBattleIAPQueue());
            Assert.True(queues.PopNonBattleQueue());
            Assert.False(queues.PopNonBattleQueue());
            Assert.Equal(new[] { "c", "b", "a", "a", "b" }, ran);
        }

        [Theory]
        [InlineData("local", "local")]
        [InlineData("nowhere", AppConfig.DEFAULT_ENVIRONMENT)]
        public void AnUnknownEnvironmentFallsBackToTheDefault(string chosen, string used)
        {
            // A known name is used as chosen. An unknown one makes Selected return the default
            // environment's config and writes the default name back to EnvironmentPrefs.
            Fresh.Start();
            EnvironmentPrefs.environment = chosen;

            Assert.Same(AppConfig.envConfigs[used], AppConfig.Selected());
            Assert.Equal(used, EnvironmentPrefs.environment);
        }
    }
}
