/*
 * These tests run the game engine in-process. They start an offline or server-backed session,
 * inject reward notifications or click through scene paths, and step frames with EngineHost. They
 * then check the profile's resources, inventory and titans, and which dialog RootUI shows. The
 * offline tests share the Notify, Click and Current helpers and wrap their bodies in try/finally,
 * so StartTests.Stop runs even after a failed assertion. The online class boots against a server
 * process, reads its log lines to see which requests were sent, then quits and boots again to
 * compare what was kept.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Rewards the server grants, from their notification through their dialogs to the player's resources and inventory.</summary>
    [Collection("Engine")]
    public class RewardTests
    {
        /// <summary>Hands the reward to the game as the server's live notification does.</summary>
        static void Notify(RewardTO reward)
        {
            // Each call wraps the reward in a notification with a fresh Guid, so two calls
            // carrying RewardTOs with the same id still arrive as two distinct notifications;
            // timestamp 1 and the Live period make it look like a push from the server.
            var to = new NotificationTO { id = Guid.NewGuid().ToString(), type = NotificationType.Reward, timestamp = 1, reward = reward };
            Session.Instance.Notifications.Add(to, NotificationPeriod.Live);
        }

        /// <summary>
        /// Clicks through UICamera and then advances five engine frames, so the click's effects (a
        /// dialog closing, the next one opening) are processed before the caller asserts.
        /// </summary>
        static void Click(GameObject button)
        {
            UICamera.Click(button);
            EngineHost.Run(5);
        }

        static T Current<T>() where T : class
        {
            var dialog = RootUI.Instance.GetCurrentDialog();
            // The failure message names the expected type and the dialog actually shown, or "none"
            // when RootUI has no current dialog.
            Assert.True(dialog is T, typeof(T).Name + " expected, " + (dialog != null ? dialog.GetType().Name : "none") + " shown");
            return dialog as T;
        }

        /// <summary>
        /// There are three cases: an unknown source with gold or with a chest, both shown, and a
        /// troop donation with gold, which is expected to be applied without any dialog.
        /// </summary>
        [Theory]
        [InlineData(RewardSourceType.UnknownRewardSourceType, false, true)]
        [InlineData(RewardSourceType.UnknownRewardSourceType, true, true)]
        [InlineData(RewardSourceType.TroopDonation, false, false)]
        public void AGrantedRewardIsShownOnceAndClaimedWhenItsDialogCloses(RewardSourceType source, bool chest, bool shown)
        {
            try
            {
                StartTests.StartOffline();
                var profile = Session.Instance.Profile;
                // Gold and premium are read before any notification, so the final checks are
                // deltas from these values.
                int gold = profile.Resources.Get(ResourceType.Gold), premium = profile.Resources.Get(ResourceType.Premium);
                // The chest flag picks the first reward's template, either a wood-chest
                // ChestReward or 50 gold as a CurrencyReward; both carry the theory's source type.
                BaseReward template = chest
                    ? new ChestReward(Config.GameHandle.Root) { chestId_id = "wood-chest", sourceType = source }
                    : new CurrencyReward(Config.GameHandle.Root) { resource = new Resource { type = ResourceType.Gold, amount = 50 }, sourceType = source };
                var reward = new RewardTO { id = "r1", rewardTemplate = template };
                // The second reward is always 7 premium from the same source, so in the shown
                // cases it waits behind the first reward's dialog.
                var second = new RewardTO { id = "r2", rewardTemplate = new CurrencyReward(Config.GameHandle.Root) { resource = new Resource { type = ResourceType.Premium, amount = 7 }, sourceType = source } };

                Notify(reward);
                // The server may send the same reward again under a new notification: it counts once.
                Notify(new RewardTO { id = "r1", rewardTemplate = template });
                Notify(second);
                // Five frames let all three notifications be processed and, when shown, the first
                // dialog open.
                EngineHost.Run(5);

                if (!shown)
                {
                    Assert.False(RootUI.Instance.HasDialog);
                }
                else
                {
                    // Nothing is given until the player has seen the dialog and closed it; one dialog at a time.
                    Assert.Equal((gold, 0), (profile.Resources.Get(ResourceType.Gold), profile.Inventory.Items.Length));
                    var dialog = Current<RewardDialog>();
                    // Assert.Same requires the dialog to hold the first RewardTO instance itself,
                    // not the later duplicate with id r1, as its single reward in a single reward
                    // count.
                    Assert.Same(reward, dialog.GetRewardCollection().rewardCounts.Single().rewards.Single());
                    // Counting live RewardDialog objects catches a second dialog for r2 or for the
                    // duplicate opened underneath the first.
                    Assert.Single(UnityEngine.Object.FindObjectsOfType<RewardDialog>());
                    Click(dialog.Dialog.CloseButton.gameObject);
                    // Closing the first dialog must bring up r2's dialog directly, so the
                    // duplicate r1 notification produced no dialog of its own.
                    var next = Current<RewardDialog>();
                    Assert.Same(second, next.GetRewardCollection().rewardCounts.Single().rewards.Single());
                    Click(next.Dialog.CloseButton.gameObject);
                    Assert.False(RootUI.Instance.HasDialog);
                    Assert.Empty(profile.Records.QueuedRewards);
                }

                // claimed is checked on the original instance and only required in the shown
                // cases.
                Assert.True(reward.claimed || !shown);
                // For example, starting from 100 gold, the currency cases end at 150 and the chest
                // case stays at 100; the 50 gold counts once although r1 was notified twice.
                Assert.Equal(gold + (chest ? 0 : 50), profile.Resources.Get(ResourceType.Gold));
                // The 7 premium is added in all three cases, whether or not a dialog was shown.
                Assert.Equal(premium + 7, profile.Resources.Get(ResourceType.Premium));
                // Chests go to the inventory to be opened later.
                Assert.Equal(chest ? 1 : 0, profile.Inventory.Items.Length);
                Assert.Null(App.Instance.Errors.Incident);
            }
            finally
            {
                // Stopping in finally leaves the engine clean for the next test in the shared
                // Engine collection.
                StartTests.Stop();
            }
        }

        /// <summary>A chest's content, as the server grants it when a chest is bought or opened.</summary>
        static RewardTO Chest(string titan)
        {
            var root = Config.GameHandle.Root;
            // Every call gets a new Guid, so each call is a separate grant. The possible rewards
            // list the titan and the frost-shard material that a duplicate is expected to turn
            // into.
            return new RewardTO
            {
                id = Guid.NewGuid().ToString(),
                rewardTemplate = new TitanLevelReward(root) { titan_id = titan, sourceType = RewardSourceType.Chest, sourceId = "wood-chest" },
                possibleRewards = new BaseReward[] { new TitanLevelReward(root) { titan_id = titan }, new MaterialReward(root) { material_id = "frost-shard" } },
            };
        }

        /// <summary>
        /// The loop runs false then true, and the second pass depends on the first: the first pass
        /// raises frost-1 from level 0 to 1, so the second chest's titan is a duplicate.
        /// </summary>
        [Fact]
        public void AChestFromTheServerOpensOnceAndItsTitanIsGivenThenAsADuplicateTurnedIntoItsMaterial()
        {
            try
            {
                StartTests.StartOffline();
                var profile = Session.Instance.Profile;
                Assert.Equal(0, profile.Titans.GetTitanLevel("frost-1"));

                foreach (bool owned in new[] { false, true })
                {
                    Notify(Chest("frost-1"));
                    EngineHost.Run(5);
                    var chest = Current<ChestDialog>();
                    // The open button is found by its full path under the cloned ChestDialog.
                    var open = GameObject.Find("UI Root/ChestDialog(Clone)/Buttons/openButton");
                    Click(open);
                    // The second click on open checks that the chest opens only once; the
                    // assertions below expect a single RewardDialog.
                    Click(open);
                    // Steps frames until two seconds of engine time have passed so the opening
                    // plays out; with a frame delta of 1/60 that is 120 frames.
                    for (float t = 0; t < 2f; t += EngineHost.FrameDeltaTime) EngineHost.RunFrame();

                    // Opened: one dialog for the content (no other copy to open); the chest offers another one to buy.
                    var shown = Current<RewardDialog>();
                    Assert.NotNull(shown.GetComponent<TitanRewardDialog>());
                    Assert.Single(UnityEngine.Object.FindObjectsOfType<RewardDialog>());
                    Assert.True(GameObject.Find("UI Root/ChestDialog(Clone)/Buttons/repeatButtonWithCost").activeInHierarchy);
                    // Exactly one label in the reward dialog mentions "titan", and its wording
                    // depends on whether the titan was already owned.
                    Assert.Equal(owned ? "Duplicate titan" : "New titan!", shown.GetComponentsInChildren<UILabel>().Single(l => l.text.Contains("titan")).text);
                    Click(shown.Dialog.CloseButton.gameObject);
                    // The level is 1 after both passes, so the duplicate did not raise it.
                    Assert.Equal(1, profile.Titans.GetTitanLevel("frost-1"));
                    if (owned)
                    {
                        // The duplicate became its material once; the dialog showing the material gives nothing more.
                        var material = Current<RewardDialog>();
                        Assert.NotNull(material.GetComponent<MaterialRewardDialog>());
                        // The material dialog's single reward must be the frost-shard
                        // MaterialReward, which is the second of the chest's possible rewards.
                        Assert.Equal("frost-shard", Assert.IsType<MaterialReward>(material.GetRewardCollection().rewardCounts.Single().rewards.Single().rewardTemplate).material_id);
                        Click(material.Dialog.CloseButton.gameObject);
                    }
                    else
                    {
                        // A new titan shows in its collection.
                        var collection = Current<TitanCollectionDetailDialog>();
                        Click(collection.Dialog.CloseButton.gameObject);
                    }
                    // Once the content dialogs close, the same ChestDialog instance is back on
                    // top.
                    Assert.Same(chest, Current<ChestDialog>());
                    Click(chest.Dialog.CloseButton.gameObject);
                    Assert.False(RootUI.Instance.HasDialog);
                    // The inventory holds nothing after the first pass and one item after the
                    // second.
                    Assert.Equal(owned ? 1 : 0, profile.Inventory.Items.Length);
                }
                Assert.Null(App.Instance.Errors.Incident);
            }
            finally
            {
                StartTests.Stop();
            }
        }
    }

    /// <summary>Chests bought online: the server charges them, grants their content and keeps what the player claimed.</summary>
    [Collection("Engine")]
    public class OnlineRewardTests : OnlineGameTests
    {
        /// <summary>
        /// Hands the shared server process fixture to the base class.
        /// </summary>
        public OnlineRewardTests(GameServerProcess server) : base(server)
        {
        }

        void Boot()
        {
            // Starts a game on the server with this test's data path, then asserts that within a
            // limit of 60 the world view's HUD is active and no transition is running.
            server.StartGame(dataPath);
            Assert.True(Frames(() => WorldView.Current != null && WorldView.Current.HudUi != null && WorldView.Current.HudUi.gameObject.activeInHierarchy && !Transition.Transitioning, 60));
        }

        void Click(string path)
        {
            // Waits within a limit of 10 for the object at the path to exist and be active; the
            // path is the failure message.
            Assert.True(Frames(() => GameObject.Find(path) != null && GameObject.Find(path).activeInHierarchy, 10), path);
            // A button just shown takes its clicks once it has started.
            EngineHost.Run(2);
            UICamera.Click(GameObject.Find(path));
            EngineHost.Run(2);
        }

        bool Sent(string type)
        {
            // This is a substring match over every server line starting with "wolfservice batch",
            // so any request name containing the given type also matches.
            return server.Lines.Any(l => l.StartsWith("wolfservice batch") && l.Contains(type));
        }

        [Fact]
        public void AChestIsBoughtUnderItsOwnRequestItsContentClaimedUnderItsOwnAndARestartShowsTheSame()
        {
            Boot();
            var profile = Session.Instance.Profile;
            int gold = profile.Resources.Get(ResourceType.Gold);
            Click("UI Root/CanvasHud(Clone)/Buttons/ShopButton");
            Click("UI Root/ShopDialog(Clone)/Grid/chests");
            Click("UI Root/ShopCategoryDialog(Clone)/ScrollView/Grid/shop-wood-chest");
            // Buying the chest must send BuyChest and open the ChestDialog.
            Assert.True(Frames(() => Sent("BuyChest") && RootUI.Instance.GetCurrentDialog() is ChestDialog, 20));
            // No BuyResource request may be sent; the gold is charged by the chest purchase alone,
            // 300 for the wood chest.
            Assert.DoesNotContain(server.Lines, l => l.StartsWith("wolfservice batch") && l.Contains("BuyResource"));
            Assert.Equal(gold - 300, profile.Resources.Get(ResourceType.Gold));
            // The last server line describing the chest's content is kept to check later that the
            // content was drawn only once.
            var content = server.Lines.Last(l => l.Contains("chest wood-chest gives"));

            Click("UI Root/ChestDialog(Clone)/Buttons/openButton");
            Assert.True(Frames(() => RootUI.Instance.GetCurrentDialog() is RewardDialog, 10));
            var reward = (RewardDialog)RootUI.Instance.GetCurrentDialog();
            var template = reward.GetRewardCollection().rewardCounts.Single().rewards.Single().rewardTemplate;
            Assert.Equal(RewardSourceType.Chest, template.sourceType);
            // The click is made without stepping frames; the following Frames call waits for
            // ClaimReward to be sent.
            UICamera.Click(reward.Dialog.CloseButton.gameObject);
            Assert.True(Frames(() => Sent("ClaimReward"), 20));
            Assert.DoesNotContain(server.Lines, l => l.StartsWith("refused"));
            // Summarizes the inventory as type name plus count joined by ";", so a single material
            // item of count 1 reads "MaterialReward1".
            string kept = string.Join(";", profile.Inventory.Items.Select(i => i.reward.GetType().Name + i.count));
            // Titan levels are captured in config order so the array can be compared element by
            // element after the restart.
            var titans = Config.Shared.titans.Select(t => profile.Titans.GetTitanLevel(t.id)).ToArray();
            Assert.Null(App.Instance.Errors.Incident);
            EngineHost.SendApplicationQuit();

            // Logged in again: the same gold, titans and inventory; the chest is not offered again.
            Boot();
            profile = Session.Instance.Profile;
            Assert.Equal(gold - 300, profile.Resources.Get(ResourceType.Gold));
            Assert.Equal(titans, Config.Shared.titans.Select(t => profile.Titans.GetTitanLevel(t.id)).ToArray());
            Assert.Equal(kept, string.Join(";", profile.Inventory.Items.Select(i => i.reward.GetType().Name + i.count)));
            // Within a limit of 8, no ChestDialog may appear, so the bought chest is not offered
            // again.
            Assert.False(Frames(() => RootUI.Instance.GetCurrentDialog() is ChestDialog, 8));
            // The content line occurs exactly once, so the second login did not make the server
            // grant the chest again.
            Assert.Single(server.Lines, l => l == content);
            EngineHost.SendApplicationQuit();
        }
    }
}
