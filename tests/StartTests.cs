using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The boot scene on the engine stand-in, offline, up to the home village and its HUD.</summary>
    [Collection("Engine")]
    public class StartTests
    {
        internal static string FindResources([CallerFilePath] string source = "")
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Path.GetDirectoryName(source) })
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    string candidate = Path.Combine(dir.FullName, "src", "Resources");
                    if (Directory.Exists(candidate)) return candidate;
                }
            throw new DirectoryNotFoundException("src/Resources");
        }

        /// <summary>Starts the game offline from the shipped Resources, as the host does, up to the home village (a new player without a data folder).</summary>
        internal static void StartOffline(string dataPath = null)
        {
            EngineHost.Reset();
            EngineHost.DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "start-test-" + Guid.NewGuid().ToString("N"));
            EngineHost.ResourcesPath = FindResources();
            AppConfig.ASSET_BUNDLES = false;
            DeviceSettings.MockedComms = true;
            // Start from the shipped configs, whatever earlier tests set.
            Config.GameHandle.Set(Config.SharedBaked);
            Config.LangHandle.Set(Config.LangHandle.BakedConfig);
            Config.LiveHandle.Set(Config.LiveHandle.BakedConfig);
            // The engine's clock starts again with each game, but the 2 second window between battle searches is static.
            typeof(Session).Assembly.GetType("comms.AttackPlayerCommand").GetField("lastSearchTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0f);
            EngineHost.RegisterScene("Main", () => new GameObject("Main").AddComponent<global::Main>());
            EngineHost.LoadScene("Main");
            EngineHost.Run(300);
        }

        /// <summary>The active object at the path under the UI root.</summary>
        internal static GameObject Find(string path)
        {
            var go = GameObject.Find("UI Root/" + path);
            Assert.True(go != null, "no " + path);
            return go;
        }

        /// <summary>A click on the object at the path under the UI root, then a few frames.</summary>
        internal static void Click(string path)
        {
            UICamera.Click(Find(path));
            EngineHost.Run(5);
        }

        internal static string Text(string path)
        {
            return Find(path).GetComponent<UILabel>().text;
        }

        internal static void Stop()
        {
            EngineHost.SendApplicationQuit();
            EngineHost.Reset();
            // The started game's log handler would turn a later test's exceptions into error dialogs.
            Application.RegisterLogCallback(null);
            Directory.Delete(EngineHost.DataPath, true);
        }

        [Fact]
        public void OfflineStartReachesTheHomeVillage()
        {
            try
            {
                StartOffline();

                var start = Config.Shared.GetCampaignLevelById(Config.GetDefaultVillageId());
                Assert.NotNull(start);
                var world = TileWorld.Primary;
                Assert.NotNull(world);
                Assert.Same(Session.Instance.Profile.World, world);
                var expected = start.layout.entities.Select(e => e.entityId).OrderBy(id => id);
                var built = world.Entities.Entities.Where(e => e.TemplateAsBuilding != null).Select(e => e.TemplateAsBuilding.id).OrderBy(id => id);
                Assert.Equal(expected, built);
                Assert.IsType<CanvasHud>(WorldView.Current.HudUi);
                Assert.True(WorldView.Current.HudUi.gameObject.activeInHierarchy);
                Assert.False(Transition.Transitioning);
                Assert.Null(App.Instance.Errors.Incident);
            }
            finally
            {
                Stop();
            }
        }

        [Fact]
        public void TheHudsShopButtonOpensTheShopAndItsCloseButtonClosesIt()
        {
            try
            {
                StartOffline();

                UICamera.Click(GameObject.Find("UI Root/CanvasHud(Clone)/Buttons/ShopButton"));
                EngineHost.Run(5);

                var shop = Assert.IsType<ShopDialog>(RootUI.Instance.GetCurrentDialog());
                Assert.True(shop.gameObject.activeInHierarchy);
                UICamera.Click(shop.Dialog.CloseButton.gameObject);
                EngineHost.Run(30);
                Assert.False(RootUI.Instance.HasDialog);
                Assert.Null(App.Instance.Errors.Incident);
            }
            finally
            {
                Stop();
            }
        }
    }
}
