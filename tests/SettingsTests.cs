/*
 * Tests the settings panel: language, sound and notification toggles, restore and login. Where a
 * choice must outlast a restart, the first World.Run quits and hands back its string to a second
 * run, which then reads the saved choice. Restore and login are observed through the IAP.OnRestore
 * and Social.OnLogin hooks, and the login test also reads the database records the sign-in wrote.
 */
using NorriLix;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Static, so the OnRestore lambda can record values the test asserts after the click
        /// returns.
        /// </summary>
        static int restores;
        static Vector2 overlayWhileRestoring;

        [Fact]
        public void ThaiStaysAfterARestartUntilEnglishIsChosen()
        {
            string dir = World.Run(() =>
            {
                using var game = new GameRun();
                game.Run("click SettingController.ChangeToThai");
                Assert.Equal("เข้าสู่ระบบ Facebook", game.Text("SettingController/loginText"));
                Assert.StartsWith("รีโนเวท (0 ครั้ง)", game.Text("RenovatePanelController/topicText"));
                // Quit makes the run save before the second run reads the choice back.
                game.Quit();
            });
            World.Run(() =>
            {
                using var game = new GameRun();
                Assert.Equal("เข้าสู่ระบบ Facebook", game.Text("SettingController/loginText"));
                Assert.StartsWith("รีโนเวท", game.Text("RenovatePanelController/topicText"));
                // The Thai button stays disabled while Thai is the chosen language.
                Assert.False(SettingController.Instance.thaiBT.interactable);
                game.Run("click SettingController.ChangeToEng");
                Assert.Equal("Login Facebook", game.Text("SettingController/loginText"));
                Assert.StartsWith("RENOVATE (0 times)", game.Text("RenovatePanelController/topicText"));
                Assert.False(SettingController.Instance.engBT.interactable);
                Assert.True(SettingController.Instance.thaiBT.interactable);
            }, dir);
        }

        [Fact]
        public void SoundAndNotificationChoicesAreSavedAndReadOnStart()
        {
            string dir = World.Run(() =>
            {
                using var game = new GameRun();
                var sound = SoundController.Instance;
                Assert.True(sound.bgmSource.isPlaying);
                // Each toggle turns its setting off, and the tap shows whether the tap sound still
                // plays.
                game.Run("click SettingController.ToggleMusic", "click SettingController.ToggleSFX",
                    "click SettingController.ToggleNoti", "tap");
                Assert.False(sound.bgmSource.isPlaying);
                Assert.Null(sound.tapSource.clip);
                Assert.Equal(0f, sound.tapBonusBGMSource.volume);
                // PlayerPrefs stores 0 for each switched-off setting, and that is what the next
                // run reads on start.
                Assert.Equal(new[] { 0, 0, 0 }, new[] { PlayerPrefs.GetInt("Music"), PlayerPrefs.GetInt("SFX"), PlayerPrefs.GetInt("Notification") });
                game.Quit();
            });
            World.Run(() =>
            {
                using var game = new GameRun();
                var sound = SoundController.Instance;
                // Before any toggle, this tap checks that the saved choices were applied at start.
                game.Run("tap");
                Assert.False(sound.bgmSource.isPlaying);
                Assert.Null(sound.tapSource.clip);
                Assert.Equal(0f, sound.tapBonusBGMSource.volume);
                game.Run("click SettingController.ToggleMusic", "click SettingController.ToggleSFX",
                    "click SettingController.ToggleNoti", "tap");
                Assert.True(sound.bgmSource.isPlaying);
                Assert.Equal("Tap", sound.tapSource.clip.name);
                Assert.True(sound.tapSource.isPlaying);
                Assert.Equal(1f, sound.tapBonusBGMSource.volume);
                // Toggling again stores 1 for each.
                Assert.Equal(new[] { 1, 1, 1 }, new[] { PlayerPrefs.GetInt("Music"), PlayerPrefs.GetInt("SFX"), PlayerPrefs.GetInt("Notification") });
            }, dir);
        }

        [Fact]
        public void RestoreAsksTheStoreBehindTheLoadingOverlay()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                IAP.OnRestore = () =>
                {
                    restores++;
                    // Reads the overlay's position from inside the store call, to see where it sat
                    // while restoring.
                    overlayWhileRestoring = LoadingScript.Instance.GetComponent<RectTransform>().anchoredPosition;
                };
                // Hidden first, so a zero position can only come from Restore showing it.
                LoadingScript.Instance.Hide();
                game.Run("click SettingController.Restore");
                Assert.Equal(1, restores);
                Assert.Equal(Vector2.zero, overlayWhileRestoring);
                // After Restore returns, the overlay is back at the hidden offset of 10000 up.
                Assert.Equal(Vector2.up * 10000, LoadingScript.Instance.GetComponent<RectTransform>().anchoredPosition);
            });
        }

        [Fact]
        public void LoginShowsLoggedInAndSignsInToTheCloud()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                game.Run("click SettingController.LogIn", "wait 0.1");
                Assert.Equal("Logged in with Facebook", game.Text("SettingController/loginText"));
                Assert.False(SettingController.Instance.loginBT.interactable);
                var info = NorriLix.Social.Info;
                Assert.True(info.loggedIn);
                Assert.Equal("Facebook", info.network);
                Assert.Equal("Player", info.firstName);
                var db = Firebase.Database.FirebaseDatabase.DefaultInstance.RootReference;
                // Facebook/<userId> holds the uid; .Result blocks until the read completes.
                string uid = (string)db.Child("Facebook/" + info.userId).GetValueAsync().Result.Value;
                // UserInfo/<uid>/uid must point back at the same userId, so the two records link
                // both ways.
                Assert.Equal(info.userId, db.Child("UserInfo/" + uid + "/uid").GetValueAsync().Result.Value);
                game.Run("click SettingController.ChangeToThai");
                // Switching language keeps the logged-in state, now in Thai.
                Assert.Equal("เข้าสู่ระบบ Facebook แล้ว", game.Text("SettingController/loginText"));
            });
        }

        [Fact]
        public void FailedLoginLetsThePlayerTryAgain()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                // The callback reports failure, so the button is enabled again and the text stays
                // "Login Facebook".
                NorriLix.Social.OnLogin = (callback, info, user, password) => callback(false);
                game.Run("click SettingController.LogIn");
                Assert.True(SettingController.Instance.loginBT.interactable);
                Assert.Equal("Login Facebook", game.Text("SettingController/loginText"));
            });
        }
    }
}
