/*
 * Two engine tests of how screens load assets. The first starts offline, opens the points event
 * dialog and checks that the event picture is written to the image cache on its first load and
 * read back from it on the next. The second runs a game server process with a bundle port and
 * picks Japanese in the settings. It then starts again with asset bundles on and the bundle host
 * routed to that port, and waits until the HUD label's font is replaced by the Japanese one. Its
 * finally block puts back every static setting it changed.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Tests.StartTests;

namespace Tests
{
    /// <summary>Assets the screens load: JPEG images through the image cache, the fonts bundle of a language.</summary>
    [Collection("Engine")]
    public class AssetTests
    {
        [Fact]
        public void TheEventPictureIsCachedAtItsFirstLoadAndServedFromTheCacheAtTheNext()
        {
            try
            {
                StartOffline();
                Click("CanvasHud(Clone)/Buttons/PointsEventButton");
                var cached = Path.Combine(Application.persistentDataPath, ImageCacheManager.folderName, "EventKingdomHonourBG_1.png");
                // The first load gives a texture 8 pixels wide and writes the cache file checked
                // next.
                Assert.Equal(8, Find("PointsEventDialog(Clone)/Contents/Detail/Panel/Background").GetComponent<UISprite>().mainTexture.width);
                Assert.True(File.Exists(cached));
                Click("PointsEventDialog(Clone)/Dialog/CloseButton");

                // A cached image of another size shows that the next load reads the cache, not the JPEG.
                File.WriteAllBytes(cached, new Texture2D(16, 16).EncodeToPNG());
                // The dialog opens again on its leaderboard; the detail tab behind it loads the picture again.
                Click("CanvasHud(Clone)/Buttons/PointsEventButton");
                // Goes through transform.Find, which also reaches children that are not active,
                // because the detail tab sits behind the leaderboard.
                Assert.Equal(16, Find("PointsEventDialog(Clone)").transform.Find("Contents/Detail/Panel/Background").GetComponent<UISprite>().mainTexture.width);
            }
            finally
            {
                // Runs even when an assert fails, so the next test in the Engine collection does
                // not find this game still running.
                Stop();
            }
        }

        [Fact]
        public void JapaneseChosenInTheSettingsLoadsTheFontsBundleAtTheNextStartAndTheHudLabelsDrawWithItsFont()
        {
            int bundlePort = GameServerProcess.FreePort();
            // The host of the bundle root is the key that gets routed to the local bundle port
            // below.
            string bundleHost = new Uri(BundleLoader.S3_ASSETS_ROOT).Host;
            string dataPath = Path.Combine(Path.GetTempPath(), "fonts-" + Guid.NewGuid().ToString("N"));
            EngineHost.ResourcesPath = FindResources();
            // Saved so the finally block can put it back.
            int localPort = AppConfig.envConfigs["local"].networkConfig.port;
            try
            {
                using (var server = new GameServerProcess("--bundle-port " + bundlePort))
                {
                    server.StartGame(dataPath);
                    Assert.True(GameServerProcess.Frames(() => GameObject.Find("UI Root/CanvasHud(Clone)/Buttons/SettingsButton") != null, 60));
                    Click("CanvasHud(Clone)/Buttons/SettingsButton");
                    // Two presses step the language on to Japanese, as the next assert checks.
                    Click("SettingsDialog(Clone)/Options/LanguageButton");
                    Click("SettingsDialog(Clone)/Options/LanguageButton");
                    Assert.Equal("日本語", Text("SettingsDialog(Clone)/Options/LanguageButton/LanguageLabel"));

                    // The next start, with the bundle host, loads the fonts bundle; its set hands the HUD's font on to the Japanese one.
                    server.StartGame(dataPath);
                    // Without these two lines the fonts bundle's download would not reach the
                    // server process.
                    AppConfig.ASSET_BUNDLES = true;
                    WWW.Hosts[bundleHost] = "127.0.0.1:" + bundlePort;
                    UIFont font = null;
                    Assert.True(GameServerProcess.Frames(() => GameObject.Find("UI Root/CanvasHud(Clone)/Buttons/ShopButton") != null
                        && (font = Find("CanvasHud(Clone)/Buttons/ShopButton").GetComponent<UILabel>().bitmapFont.replacement) != null, 60));
                    Assert.Equal("JapaneseGothic", font.name);
                }
            }
            finally
            {
                // Puts back the statics changed above and deletes the temporary data folder, so
                // later tests in the collection don't inherit this test's settings.
                AppConfig.ASSET_BUNDLES = false;
                WWW.Hosts.Remove(bundleHost);
                AppConfig.envConfigs["local"].networkConfig.port = localPort;
                DeviceSettings.MockedComms = true;
                EngineHost.ResourcesPath = null;
                EngineHost.Reset();
                Application.RegisterLogCallback(null);
                if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
            }
        }
    }
}
