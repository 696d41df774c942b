/*
 * Checks how the session manager handles a saved sign-in when the menu scene opens. Each test
 * writes a token, user name, expiry and purchased subjects into PlayerPrefs, then opens the menu.
 * It then watches the active scene, the prefs, the log and the request count of the Scenes.SignIn
 * service. A refused, expired or mismatched session ends in the login scene with the prefs cleared
 * and SessionExpired set, while a valid or unreachable check keeps the menu and the token.
 */
using System;
using Servers;
using Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class SessionTests : EngineTest
    {
        private static void SaveSession(string token, string user, int expiry)
        {
            PlayerPrefs.SetString("SavedAuthToken", token);
            PlayerPrefs.SetString("LoggedInUsername", user);
            // The expiry is a Unix time in seconds.
            PlayerPrefs.SetInt("TokenExpiry", expiry);
            PlayerPrefs.SetString("PurchasedSubjects", "11");
        }

        /// <summary>
        /// An expiry one hour ahead, so only the service's answer decides the outcome.
        /// </summary>
        private static int InAnHour => (int)DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds();

        private static void AssertLoggedOut()
        {
            Assert.Equal(Scenes.Login, ActiveScene);
            Assert.Equal("", PlayerPrefs.GetString("SavedAuthToken", ""));
            // The -1 default tells a deleted expiry key from a stored 0.
            Assert.Equal(-1, PlayerPrefs.GetInt("TokenExpiry", -1));
            Assert.Equal("", PlayerPrefs.GetString("LoggedInUsername", ""));
            Assert.Equal("", PlayerPrefs.GetString("PurchasedSubjects", ""));
            // SessionExpired is set to 1 when a session is cleared.
            Assert.Equal(1, PlayerPrefs.GetInt("SessionExpired", 0));
        }

        [Fact]
        public void WithoutASavedTokenTheMenuGoesToTheLoginScene()
        {
            FollowScenes();
            Open(Scenes.Menu);
            Frames(0.1f);
            Assert.Equal(Scenes.Login, ActiveScene);
            // The manager instance exists even after the move to login.
            Assert.True(SesionManager.Instance);
        }

        [Fact]
        public void AValidSessionStaysInTheMenu()
        {
            Scenes.SignIn.AddUser("token-valid", "rahim");
            SaveSession("token-valid", "rahim", InAnHour);
            int before = Scenes.SignIn.Requests;
            Open(Scenes.Menu);
            // Waits for the check to reach the service, then requires the menu to stay active for
            // two more seconds.
            Assert.True(Until(() => Scenes.SignIn.Requests > before, 10f));
            Assert.False(Until(() => ActiveScene != Scenes.Menu, 2f));
            Assert.Equal(Scenes.Menu, ActiveScene);
            Assert.Equal("token-valid", PlayerPrefs.GetString("SavedAuthToken"));
            Assert.Equal("11", PlayerPrefs.GetString("PurchasedSubjects"));
        }

        [Fact]
        public void ATokenTheServiceRefusesClearsTheSessionAndGoesToLogin()
        {
            SaveSession("token-unknown", "rahim", InAnHour);
            Open(Scenes.Menu);
            Assert.True(Until(() => ActiveScene == Scenes.Login, 10f), string.Join("\n", Logs));
            // The service answers an unknown token with HTTP 401.
            Assert.True(Logged("Session invalid: HTTP/1.1 401"));
            AssertLoggedOut();
        }

        [Fact]
        public void AnotherUserForTheTokenClearsTheSessionAndGoesToLogin()
        {
            Scenes.SignIn.AddUser("token-karim", "karim");
            // The token belongs to karim, but the saved user is rahim.
            SaveSession("token-karim", "rahim", InAnHour);
            Open(Scenes.Menu);
            Assert.True(Until(() => ActiveScene == Scenes.Login, 10f), string.Join("\n", Logs));
            Assert.True(Logged("User mismatch"));
            AssertLoggedOut();
        }

        [Fact]
        public void AnExpiredTokenIsClearedWithoutAsking()
        {
            Scenes.SignIn.AddUser("token-old", "rahim");
            // An expiry of 0 is long past, so the session is cleared before any request is made,
            // which the unchanged count shows.
            SaveSession("token-old", "rahim", 0);
            int before = Scenes.SignIn.Requests;
            Open(Scenes.Menu);
            Frames(0.1f);
            AssertLoggedOut();
            Assert.Equal(before, Scenes.SignIn.Requests);
        }

        [Fact]
        public void AnUnreachableServiceIsRetriedAndTheSessionKept()
        {
            SaveSession("token-valid", "rahim", InAnHour);
            Open(Scenes.Menu);
            // Pointing the check at a free loopback port makes every attempt fail to connect. The
            // manager retries up to three times and then stops without clearing the session.
            Wire.Set(SesionManager.Instance, "userViewUrl", "http://127.0.0.1:" + LoopbackServer.FreePort() + "/user/view");
            Assert.True(Until(() => Logged("Max retries reached"), 20f), string.Join("\n", Logs));
            Assert.True(Logged("retrying... (2/3)"));
            Assert.Equal(Scenes.Menu, ActiveScene);
            Assert.Equal("token-valid", PlayerPrefs.GetString("SavedAuthToken"));
        }

        [Fact]
        public void ASignInMadeInTheLoginSceneIsCheckedToo()
        {
            FollowScenes();
            Open(Scenes.Menu);
            Frames(0.1f);
            Assert.Equal(Scenes.Login, ActiveScene);

            // A sign-in the service then refuses is checked, and goes back to login.
            SaveSession("token-refused", "rahim", InAnHour);
            // Each reload of the menu after a new session is saved triggers a fresh check.
            SceneManager.LoadScene(Scenes.Menu);
            Assert.True(Until(() => Logged("Session invalid: HTTP/1.1 401") && ActiveScene == Scenes.Login, 10f));

            // The next sign-in is checked as well, and kept.
            Scenes.SignIn.AddUser("token-again", "rahim");
            SaveSession("token-again", "rahim", InAnHour);
            int before = Scenes.SignIn.Requests;
            SceneManager.LoadScene(Scenes.Menu);
            Assert.True(Until(() => Scenes.SignIn.Requests > before, 10f));
            Assert.False(Until(() => ActiveScene != Scenes.Menu, 1f));
        }

        [Fact]
        public void TheSessionManagerStaysOneAcrossScenes()
        {
            FollowScenes();
            Open(Scenes.Menu);
            Frames(0.1f);
            var first = SesionManager.Instance;
            SceneManager.LoadScene(Scenes.Menu);
            Frames(0.1f);
            Assert.Equal(Scenes.Menu, ActiveScene);
            // Reloading the menu keeps the first instance and leaves only one manager in the
            // scene.
            Assert.Same(first, SesionManager.Instance);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<SesionManager>());
        }
    }
}
