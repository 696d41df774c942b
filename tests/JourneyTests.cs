/*
 * Runs the app's whole path for a signed-in user who bought physics. A session saved in
 * PlayerPrefs lets boot go to the menu; the physics button leads to the subject screen, a chapter
 * card opens a PDF screen, and the UI Toolkit menu bar goes back. A second card opens another
 * screen whose menu button returns to the main menu. FollowScenes builds each scene as it loads,
 * and Until runs real-time frames so requests can finish.
 */
using System;
using OurProject._TALTANOR.Scripts.Physics.Chapter2;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Vuplex.WebView;
using Xunit;
using UIE = UnityEngine.UIElements;

namespace Tests
{
    /// <summary>The app as the start program joins its scenes, for a signed-in user who bought physics.</summary>
    public class JourneyTests : EngineTest
    {
        private static Button Card(string scene) =>
            Find<Transform>("ChapterList").GetChild(Array.FindIndex(Scenes.Screens, s => s.scene == scene)).GetComponent<Button>();

        /// <summary>
        /// The loading text's parent is the overlay, so its own active flag tells whether loading
        /// is still shown.
        /// </summary>
        private static bool LoadingShown => Find<TMPro.TextMeshProUGUI>("LoadingText").transform.parent.gameObject.activeSelf;

        /// <summary>
        /// Null until the PDF view has an instance with a web view, which the wait below relies on.
        /// </summary>
        private static string PdfPage() => Find<VuplexPlatformPrefabLoader>("PdfView").GetCurrentInstance()?.WebView?.Url;

        [Fact]
        public void FromBootThroughTheMenuAndAChapterCardIntoAScreenAndBack()
        {
            // The user is registered with the sign-in service and the same token saved with an
            // expiry an hour ahead, so boot finds a valid session.
            Scenes.SignIn.AddUser("token-buyer", "rahim");
            PlayerPrefs.SetString("SavedAuthToken", "token-buyer");
            PlayerPrefs.SetString("LoggedInUsername", "rahim");
            PlayerPrefs.SetInt("TokenExpiry", (int)DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds());
            PlayerPrefs.SetString("PurchasedSubjects", "11");
            FollowScenes();
            Open(Scenes.Boot);
            Assert.True(Until(() => ActiveScene == Scenes.Menu, 10f));
            Frames(0.1f);
            Find<Button>("PhysicsButton").onClick.Invoke();
            Assert.True(Until(() => ActiveScene == Scenes.PhysicsSubject, 5f));
            Frames(0.1f);

            Card(Scenes.CurrentElectricityScene).onClick.Invoke();
            Assert.True(Until(() => ActiveScene == Scenes.CurrentElectricityScene && PdfPage() != null && !LoadingShown, 10f));
            // The chapter opens its book at page 2.
            Assert.Equal(Scenes.Topics.Url + "books/physics-current-electricity.pdf#page=2", PdfPage());
            Assert.False(Logged("NullReferenceException"));
            Assert.False(Logged("AudioManager instance not found!"));

            var menuBar = Find<UIE.UIDocument>("MenuBar").rootVisualElement;
            UIE.UQueryExtensions.Q<UIE.Button>(menuBar, "MenuBtn").SendEvent(UIE.ClickEvent.GetPooled());
            Assert.True(Until(() => ActiveScene == Scenes.PhysicsSubject, 5f));
            Frames(0.1f);

            Card(nameof(TigerDeerCatchUp)).onClick.Invoke();
            Assert.True(Until(() => ActiveScene == nameof(TigerDeerCatchUp), 5f));
            Frames(0.1f);
            Find<Button>("MenuButton").onClick.Invoke();
            Assert.True(Until(() => ActiveScene == Scenes.Menu, 5f));
            // Returning to the menu leaves the screen in portrait.
            Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        }
    }
}
