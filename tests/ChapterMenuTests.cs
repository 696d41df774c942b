/*
 * Drives the physics chapter menu and the scene-list demo. It covers building chapter cards,
 * handing their buttons to the scene manager singleton, saving the chosen chapter into
 * UserPreferences, and loading its scene behind a loading overlay. The three static properties
 * look objects up by name on every access, so they resolve against whatever scene is open at that
 * moment. WatchOverlayUntilHidden samples the overlay caption each frame, which lets tests check
 * progress messages that appear only briefly during a load.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Start;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The physics chapter menu (behind the purchase gate, so opened directly) and its chapter loads.</summary>
    public class ChapterMenuTests : EngineTest
    {
        /// <summary>
        /// The children of the object holding MenuSceneChapterLoader are the chapter cards, one per
        /// chapter.
        /// </summary>
        private static Transform Cards => Find<MenuSceneChapterLoader>("ChapterList").transform;

        /// <summary>
        /// The overlay is the loading image's parent; once it is hidden, a load has ended.
        /// </summary>
        private static GameObject Overlay => Find<Image>("LoadingImage").transform.parent.gameObject;

        private static TextMeshProUGUI LoadingText => Find<TextMeshProUGUI>("LoadingText");

        /// <summary>
        /// The caption is added before the condition is checked, so the text present when the
        /// overlay hides is recorded too. The loop gives up after 4 seconds and steps at 30 frames
        /// per second.
        /// </summary>
        private static List<string> WatchOverlayUntilHidden()
        {
            var seen = new List<string>();
            FrameLoop.RunUntil(() => { seen.Add(LoadingText.text); return !Overlay.activeSelf; }, 4f, 1f / 30f, true);
            return seen;
        }

        [Fact]
        public void TheMenuShowsOneCardPerChapterAndHandsTheirButtonsToTheSceneLoader()
        {
            // Card 1 is checked against the second chapter's data, and the object itself is named
            // after the chapter. The last assertion needs the manager's button list in the same
            // order as the cards.
            Open(Scenes.PhysicsSubject);
            Assert.Equal(Scenes.Screens.Length, Cards.childCount);
            var card = Cards.GetChild(1).GetComponent<ChapterCardController>();
            Assert.Equal("Magnetic Effects of Current and Magnetism", card.name);
            Assert.Equal("Chapter", card.chapterNumberText.text);
            Assert.Equal("Magnetic Effects of Current and Magnetism", card.chapterName.text);
            Assert.Equal("Magnetic Effects of Current and Magnetism Cover", card.chapterCoverImage.sprite.name);
            Assert.Equal(Enumerable.Range(0, Cards.childCount).Select(i => Cards.GetChild(i).GetComponent<Button>()), AddressableAndroidSceneManager.Instance.buttonList);
        }

        [Fact]
        public void TheTopBarShowsTheSubjectBackgroundAndName()
        {
            Open(Scenes.PhysicsSubject);
            Frames(0.05f);
            Assert.Equal("Physics", Find<TextMeshProUGUI>("SubjectName").text);
            Assert.Equal("PhysicsBackground", Find<Image>("SubjectBg").sprite.name);
        }

        [Fact]
        public void ClickingACardSavesTheChapterAndLoadsItsSceneInLandscapeBehindTheOverlay()
        {
            FollowScenes();
            // The token is stored under the key that the chapter load copies into UserPreferences.
            // Starting in portrait lets the test see the switch to landscape.
            PlayerPrefs.SetString("SavedAuthToken", "token-7");
            Screen.orientation = ScreenOrientation.Portrait;
            Open(Scenes.PhysicsSubject);
            Frames(0.1f);
            var buttons = AddressableAndroidSceneManager.Instance.buttonList.ToList();

            // A single click shows the overlay at once, disables every card button, and stores the
            // chapter, the book, the token and an endpoint containing chaptertopics.
            buttons[1].onClick.Invoke();
            Assert.True(Overlay.activeSelf);
            Assert.Equal("Preparing...", LoadingText.text);
            Assert.All(buttons, b => Assert.False(b.interactable));
            Assert.Equal(102, UserPreferences.GetChapterId());
            Assert.Equal(Scenes.PhysicsBookId, UserPreferences.GetBookId());
            Assert.Equal("token-7", UserPreferences.GetAuthToken());
            Assert.Contains("chaptertopics", PlayerPrefs.GetString("UserPrefs.ApiEndPoint"));

            // The caption must pass through a percentage message and the completion message before
            // the overlay hides and the magnetism scene opens in landscape-left.
            var seen = WatchOverlayUntilHidden();
            Assert.Contains(seen, t => Regex.IsMatch(t, @"^Loading scene\.\.\. \d+%$"));
            Assert.Contains("Loading complete 100%", seen);
            Assert.False(Overlay.activeSelf);
            Assert.Equal(Scenes.MagnetismScene, ActiveScene);
            Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        }

        [Fact]
        public void AClickBeforeAddressablesAreReadyOnlyAsksToWait()
        {
            FollowScenes();
            Open(Scenes.PhysicsSubject);
            // The click comes before any frame runs, so it only changes the caption; half a second
            // later neither the scene nor the saved chapter id has changed.
            AddressableAndroidSceneManager.Instance.buttonList[0].onClick.Invoke();
            Assert.Equal("Please wait...", LoadingText.text);
            Frames(0.5f);
            Assert.Equal(Scenes.PhysicsSubject, ActiveScene);
            Assert.Equal(0, UserPreferences.GetChapterId());
        }

        [Fact]
        public void ContentNotOnTheDeviceWaitsForTheNetworkThenDownloadsBeforeLoading()
        {
            FollowScenes();
            // 5 * 1024 * 1024 bytes is reported as a 5.00 MB total. Because the network is
            // unreachable, the loader first waits.
            Addressables.SetDownloadSize(Scenes.PhysicsChapters[2].scene, 5 * 1024 * 1024);
            Application.OverrideReachability(NetworkReachability.NotReachable);
            Open(Scenes.PhysicsSubject);
            Frames(0.1f);
            AddressableAndroidSceneManager.Instance.buttonList[2].onClick.Invoke();
            Frames(0.1f);
            Assert.Equal("Waiting for internet...", LoadingText.text);

            // Once reachability returns, the download progress shows two decimals against that
            // total, and then the TigerDeerCatchUp scene loads.
            Application.OverrideReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
            var seen = WatchOverlayUntilHidden();
            Assert.Contains(seen, t => Regex.IsMatch(t, @"^Downloading: \d\.\d\d / 5\.00 MB\n"));
            Assert.Equal(nameof(OurProject._TALTANOR.Scripts.Physics.Chapter2.TigerDeerCatchUp), ActiveScene);
        }

        [Fact]
        public void MoreCardsThanScenesAreRefused()
        {
            Open(Scenes.PhysicsSubject);
            Frames(0.1f);
            var root = Scenes.Root("OtherChapterList");
            var holder = root.AddComponent<ChapterInfoHolder>();
            // Asking for one card more than there are chapter scenes logs the mismatch but still
            // builds every card, including the last topic; a click on the first card then leaves
            // the overlay off.
            int more = Scenes.PhysicsChapters.Length + 1;
            holder.chapterInfo = Enumerable.Range(1, more).Select(i => new ChapterInfo { chapterTitle = "Chapter " + i, chapterNumberText = "0" + i, chapterName = "Topic " + i }).ToList();
            Wire.Set(holder, "chapterCardPrefab", Scenes.ChapterCardPrefab().transform);
            Wire.Set(holder, "sceneManager", AddressableAndroidSceneManager.Instance);
            Scenes.Wake(root);

            Assert.True(Logged("Mismatch between buttons, scenes and chapter IDs."));
            Assert.Equal(more, root.transform.childCount);
            Assert.Equal("Topic " + more, root.transform.GetChild(more - 1).GetComponent<ChapterCardController>().chapterName.text);
            root.transform.GetChild(0).GetComponent<Button>().onClick.Invoke();
            Assert.False(Overlay.activeSelf);
        }

        [Fact]
        public void WithoutACardPrefabTheListLogsItAndBuildsNothing()
        {
            Open(Scenes.PhysicsSubject);
            var list = Scenes.Root("PortraitList");
            // The loader is given its info holder but no card prefab, so it logs the object's name
            // and creates no children.
            Wire.Set(list.AddComponent<MenuSceneChapterLoader>(), "infoHolder", Find<MenuSceneChapterInfoHolder>("ChapterMenuCanvas"));
            Scenes.Wake(list);
            Assert.True(Logged("chapterCardPrefab is not assigned on 'PortraitList'"));
            Assert.Equal(0, list.transform.childCount);
        }

        [Fact]
        public void TheSceneListDemoDownloadsAndLoadsTheSceneOfTheButton()
        {
            FollowScenes();
            Open(Scenes.SceneListDemo);
            Frames(0.05f);
            Find<Button>("SceneButton2").onClick.Invoke();
            var seen = new List<string>();
            // The demo shows a percentage while loading and ends on the fully loaded message; the
            // wait is capped at 2 seconds.
            FrameLoop.RunUntil(() => { seen.Add(LoadingText.text); return LoadingText.text == "Scene fully loaded!"; }, 2f);
            Assert.Contains(seen, t => Regex.IsMatch(t, @"^Progress: \d+%$"));
            Assert.Equal("Scene fully loaded!", LoadingText.text);
            Assert.Equal(Scenes.MagnetismScene, ActiveScene);
        }

        [Fact]
        public void TheSceneListDemoStopsWhenTheDownloadFails()
        {
            FollowScenes();
            // A 1 MB download with no network makes the demo fail, so it shows the failure text
            // and stays on its own scene.
            Addressables.SetDownloadSize(Scenes.PhysicsChapters[0].scene, 1024 * 1024);
            Application.OverrideReachability(NetworkReachability.NotReachable);
            Open(Scenes.SceneListDemo);
            Frames(0.05f);
            Find<Button>("SceneButton1").onClick.Invoke();
            Frames(0.5f);
            Assert.Equal("Core scene download failed!", LoadingText.text);
            Assert.Equal(Scenes.SceneListDemo, ActiveScene);
        }
    }
}
