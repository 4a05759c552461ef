/*
 * These tests check the settings dialog that the home HUD opens. One turns music off and sets the
 * volume, restarts the engine on the same data path, and checks DeviceSettings and the dialog's
 * controls. The other follows the contact-us flow and captures the URL the game opens by listening
 * to log messages. Both tests stop the engine in finally.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The settings dialog the home HUD opens, through its shipped layout.</summary>
    [Collection("Engine")]
    public class SettingsTests
    {
        static GameObject Find(string path)
        {
            // Asserting here makes a wrong path fail at lookup rather than later as a null
            // reference.
            GameObject go = GameObject.Find(path);
            Assert.NotNull(go);
            return go;
        }

        /// <summary>Quits the game as the player would and starts it again on the same device.</summary>
        static void Restart()
        {
            // The data path is saved before the reset and restored after it, so the restarted game
            // reads the settings the first run stored.
            string data = EngineHost.DataPath;
            EngineHost.SendApplicationQuit();
            EngineHost.Reset();
            // Clears any log callback left from the first run before the scene is loaded again.
            Application.RegisterLogCallback(null);
            EngineHost.DataPath = data;
            EngineHost.RegisterScene("Main", () => new GameObject("Main").AddComponent<global::Main>());
            EngineHost.LoadScene("Main");
            // 300 frames give the restarted Main scene time to finish starting up.
            EngineHost.Run(300);
        }

        [Fact]
        public void TheMusicSwitchAndVolumeAreStoredAndShownAgainAfterARestart()
        {
            try
            {
                StartTests.StartOffline();
                UICamera.Click(Find("UI Root/CanvasHud(Clone)/Buttons/SettingsButton"));
                EngineHost.Run(5);
                var music = Find("UI Root/SettingsDialog(Clone)/Options/MusicToggle").GetComponent<UIToggle>();
                // Music starts switched on, so one click turns it off.
                Assert.True(music.value);
                UICamera.Click(music.gameObject);
                // A press on the slider takes the value of the point pressed, here its middle.
                UICamera.Click(Find("UI Root/SettingsDialog(Clone)/Options/MusicVolume"));

                Restart();

                Assert.False(DeviceSettings.MusicEnabled);
                // The volume is compared to three decimal places.
                Assert.Equal(0.5f, DeviceSettings.MusicVolume, 3);
                UICamera.Click(Find("UI Root/CanvasHud(Clone)/Buttons/SettingsButton"));
                EngineHost.Run(5);
                Assert.False(Find("UI Root/SettingsDialog(Clone)/Options/MusicToggle").GetComponent<UIToggle>().value);
                // The sound switch was not touched and is still on, so only the music switch
                // changed.
                Assert.True(Find("UI Root/SettingsDialog(Clone)/Options/SoundToggle").GetComponent<UIToggle>().value);
                Assert.Equal(0.5f, Find("UI Root/SettingsDialog(Clone)/Options/MusicVolume").GetComponent<UISlider>().value, 3);
                Assert.Null(App.Instance.Errors.Incident);
            }
            finally
            {
                StartTests.Stop();
            }
        }

        [Fact]
        public void ContactUsFromTheSettingsLeadsThroughAnFaqPageToTheSupportMail()
        {
            string opened = null;
            Application.LogCallback listener = (message, stack, type) =>
            {
                // Records the URL from the last message that starts with the OpenURL prefix; other
                // messages are ignored.
                if (message.StartsWith("Application.OpenURL: ")) opened = message.Substring("Application.OpenURL: ".Length);
            };
            try
            {
                StartTests.StartOffline();
                // The listener is added after startup, so startup messages are not seen; it is
                // removed in finally.
                Application.logMessageReceived += listener;
                UICamera.Click(Find("UI Root/CanvasHud(Clone)/Buttons/SettingsButton"));
                EngineHost.Run(5);
                UICamera.Click(Find("UI Root/SettingsDialog(Clone)/Options/ContactUsButton"));
                EngineHost.Run(5);
                // Exactly one contact row must have the title "My account".
                var account = Object.FindObjectsOfType<ContactUsItem>().Single(row => row.transform.Find("Title").GetComponent<UILabel>().text == "My account");
                UICamera.Click(account.gameObject);
                EngineHost.Run(5);
                UICamera.Click(Find("UI Root/ContactUsCategoryDialog(Clone)/ContactButton"));
                // Sixty frames give the category page time to open the URL.
                EngineHost.Run(60);

                // Only the mailto prefix and the URL-encoded subject start "Feedback - en - " are
                // checked; the rest of the subject is left free.
                Assert.StartsWith("mailto:support@feedback.example?subject=Feedback%20-%20en%20-%20", opened);
            }
            finally
            {
                Application.logMessageReceived -= listener;
                StartTests.Stop();
            }
        }
    }
}
