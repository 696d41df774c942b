/*
 * Checks the chapter shell scene: bottom tabs and their arrows, locked sections, sub-section
 * lists, and book and video web views fed by a local chapter-topics server. It also covers the
 * timeline player, the sound panel, and the toolkit menu bar with its sub-menu. Shell builds the
 * root with the four fixed section names, optional sub-sections and a free-section count, then
 * wakes it. The constructor subscribes to the static section event and Dispose unsubscribes, so
 * sectionsSet holds, in order, every section index the tabs applied during one test. Waits of 2.1
 * s let a tab change finish its transition before the next click, since tabs refuse clicks while
 * it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Script.Audio;
using Servers;
using Start;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Utilities;
using Vuplex.WebView;
using Xunit;
using UIE = UnityEngine.UIElements;

namespace Tests
{
    public class ChapterShellTests : EngineTest, IDisposable
    {
        /// <summary>
        /// The tests index tabs 0 to 3 in this order and compare the tab labels against this list.
        /// </summary>
        private static readonly List<string> Sections = new List<string> { "Motion", "Speed", "Acceleration", "Equations" };

        /// <summary>
        /// Each test gets a new instance, so this list only sees indices raised during its own
        /// test.
        /// </summary>
        private readonly List<int> sectionsSet = new List<int>();

        public ChapterShellTests() => BottomTabController.OnSectionSet += sectionsSet.Add;

        /// <summary>
        /// Declared with new, so it hides the base method; because the class lists IDisposable
        /// itself, the interface call still reaches this method. The unsubscribe comes first
        /// because the static event outlives this object.
        /// </summary>
        public new void Dispose()
        {
            BottomTabController.OnSectionSet -= sectionsSet.Add;
            base.Dispose();
        }

        /// <summary>
        /// A null sub-section list becomes an empty one. Sections is copied so the scene gets its
        /// own list rather than the shared static one.
        /// </summary>
        private static GameObject Shell(int freeSections = -1, List<SubSectionInfo> subSections = null)
        {
            var root = Scenes.Root("Chapter");
            Scenes.ChapterShell(root, new List<string>(Sections), subSections ?? new List<SubSectionInfo>(), freeSections);
            return Scenes.Wake(root);
        }

        /// <summary>
        /// Reads the controller's m_ButtonList field by name, in tab order.
        /// </summary>
        private static List<BottomPanelButton> TabButtons() =>
            (List<BottomPanelButton>)Wire.Get(Find<BottomTabController>("BottomTabs"), "m_ButtonList");

        private static Button ButtonOf(BottomPanelButton b) => b.GetComponent<Button>();

        /// <summary>
        /// Returns null while no web view instance or view exists, so tests can poll until the page
        /// URL appears.
        /// </summary>
        private static string PdfPage() => Find<VuplexPlatformPrefabLoader>("PdfView").GetCurrentInstance()?.WebView?.Url;

        [Fact]
        public void TabsShowEachSectionAndAClickMovesToItsSection()
        {
            // Start-up applies section 0 once, colours its tab as selected, and leaves the left
            // arrow disabled because it is the first section.
            Shell();
            Frames(0.1f);
            var buttons = TabButtons();
            Assert.Equal(Sections, buttons.Select(b => b.GetComponentInChildren<TextMeshProUGUI>().text));
            Assert.Equal(new Color(0.2f, 0.6f, 1f, 1f), buttons[0].GetComponent<Image>().color);
            Assert.Equal(new[] { 0 }, sectionsSet);
            Assert.False(Find<Button>("LeftArrow").interactable);

            // Clicking the last tab hides the book UI and disables every tab while the change
            // runs. At the last section the right arrow is disabled and faded to alpha 0.25.
            ButtonOf(buttons[3]).onClick.Invoke();
            Assert.Equal(new[] { 0, 3 }, sectionsSet);
            Assert.False(Find<Transform>("BookUI").gameObject.activeSelf);
            Assert.All(buttons, b => Assert.False(ButtonOf(b).interactable));
            Assert.True(Find<Button>("LeftArrow").interactable);
            Assert.False(Find<Button>("RightArrow").interactable);
            Assert.Equal(0.25f, Find<Button>("RightArrow").GetComponent<Image>().color.a);

            // After 2.1 s the tabs accept clicks again and the colours follow the new selection;
            // clicking the current tab again records nothing.
            Frames(2.1f);
            Assert.All(buttons, b => Assert.True(ButtonOf(b).interactable));
            Assert.Equal(new Color(0.2f, 0.6f, 1f, 1f), buttons[3].GetComponent<Image>().color);
            Assert.Equal(Color.white, buttons[1].GetComponent<Image>().color);

            ButtonOf(buttons[3]).onClick.Invoke();
            Assert.Equal(new[] { 0, 3 }, sectionsSet);
        }

        [Fact]
        public void LockedSectionsOnlyAskForThePurchase()
        {
            // With two free sections, tab 2 is the first locked one and is drawn gray; clicking it
            // only logs the purchase prompt, keeps the book UI, and records no section.
            Shell(freeSections: 2);
            Frames(0.1f);
            var buttons = TabButtons();
            Assert.Equal(Color.gray, buttons[2].GetComponent<Image>().color);

            ButtonOf(buttons[2]).onClick.Invoke();
            Assert.True(Logged("Purchase this course"));
            Assert.Equal(new[] { 0 }, sectionsSet);
            Assert.True(Find<Transform>("BookUI").gameObject.activeSelf);

            // A free tab still switches right after a locked one was refused.
            ButtonOf(buttons[1]).onClick.Invoke();
            Assert.Equal(new[] { 0, 1 }, sectionsSet);

            // After the free section's transition the locked one still looks locked and only asks.
            Frames(2.1f);
            Assert.Equal(Color.gray, buttons[2].GetComponent<Image>().color);
            ButtonOf(buttons[2]).onClick.Invoke();
            Assert.Equal(new[] { 0, 1 }, sectionsSet);
        }

        [Fact]
        public void SubSectionsOfTheChosenSectionFadeInAndTheTitleTogglesThem()
        {
            var subSections = new List<SubSectionInfo>
            {
                new SubSectionInfo { sectionName = "Motion", subSectionNames = new List<string> { "Rest", "Motion" } },
                new SubSectionInfo { sectionName = "Speed", subSectionNames = new List<string> { "Average", "Instant", "Units" } }
            };
            Shell(subSections: subSections);
            var handler = Find<UIManagerSubSectionHandler>("SubSections");
            var added = new List<int>();
            // The handler reports each built list's count: the 2 comes from the Motion list built
            // during the first frames, and the Speed click adds the 3.
            handler.OnSubSectionAdded += (b, p) => added.Add(b.Count);
            Frames(0.5f);
            var title = Find<TextMeshProUGUI>("SectionTitle");
            Assert.Equal("Motion", title.text);
            Assert.Equal(new[] { "Rest", "Motion" }, Labels());

            // The title changes at once, but the labels are read only after the 0.5 s fade, when
            // every item's alpha has reached 1.
            ButtonOf(TabButtons()[1]).onClick.Invoke();
            Assert.Equal(new[] { 2, 3 }, added);
            Assert.Equal("Speed", title.text);
            Frames(0.5f);
            Assert.Equal(new[] { "Average", "Instant", "Units" }, Labels());
            var list = Find<Transform>("SubSectionList");
            Assert.All(Children(list), c => Assert.Equal(1f, c.GetComponent<CanvasGroup>().alpha));

            // Clicking the title again hides the whole list.
            title.GetComponent<Button>().onClick.Invoke();
            Frames(0.5f);
            Assert.Empty(Labels());

            // Back to a section with fewer sub-sections: hiding and showing them brings back only its own.
            ButtonOf(TabButtons()[0]).onClick.Invoke();
            title.GetComponent<Button>().onClick.Invoke();
            Frames(0.5f);
            title.GetComponent<Button>().onClick.Invoke();
            Frames(0.5f);
            Assert.Equal(new[] { "Rest", "Motion" }, Labels());

            // A section chosen while the hiding fade still runs keeps all its sub-sections.
            title.GetComponent<Button>().onClick.Invoke();
            ButtonOf(TabButtons()[1]).onClick.Invoke();
            Frames(0.5f);
            Assert.Equal(new[] { "Average", "Instant", "Units" }, Labels());
        }

        private static List<Transform> Children(Transform t) =>
            Enumerable.Range(0, t.childCount).Select(t.GetChild).ToList();

        /// <summary>
        /// Only items whose own object is active count, so items left inactive from a longer list
        /// do not appear.
        /// </summary>
        private static List<string> Labels() =>
            Children(Find<Transform>("SubSectionList")).Where(c => c.gameObject.activeSelf)
                .Select(c => c.GetComponentInChildren<TextMeshProUGUI>().text).ToList();

        /// <summary>
        /// Points UserPreferences at the local server and uses chapter id 7, which shows up in both
        /// the request line and the PDF name checked below.
        /// </summary>
        private static void SaveChapter(ChapterTopicsServer server, string token)
        {
            UserPreferences.SaveApiEndPoint(server.EndPoint);
            UserPreferences.SaveAuthToken(token);
            UserPreferences.SaveChapterId(7);
        }

        [Fact]
        public void EachSectionShowsItsBookPageAndItsVideo()
        {
            using var server = new ChapterTopicsServer();
            SaveChapter(server, "tok-1");
            Shell();
            // The shell requests the topics with the saved id and a bearer header, then opens the
            // book at the first section's page.
            FrameLoop.RunUntil(() => PdfPage() != null, 5f, 0.02f, true);
            Assert.Equal(server.Url + "books/physics-chapter-7.pdf#page=3", PdfPage());
            Assert.Contains("GET /chaptertopics/list/withindex/by/chapterId?chapterId=7 Bearer tok-1", server.RequestLines);
            var videoButton = Find<Button>("VideoButton");
            Assert.True(videoButton.gameObject.activeSelf);

            var buttons = TabButtons();
            // Each tab switch moves the book to that section's page at once; here the video button
            // shows only for sections 0 and 3.
            ButtonOf(buttons[1]).onClick.Invoke();
            Assert.EndsWith("#page=9", PdfPage());
            Assert.False(videoButton.gameObject.activeSelf);
            Frames(2.1f);
            ButtonOf(buttons[2]).onClick.Invoke();
            Assert.False(videoButton.gameObject.activeSelf);
            Frames(2.1f);
            ButtonOf(buttons[3]).onClick.Invoke();
            Assert.EndsWith("#page=21", PdfPage());
            Assert.True(videoButton.gameObject.activeSelf);

            // The menu bar's bookVideoBtn follows the same rule through its visibility style.
            Assert.Equal(UIE.Visibility.Visible, MenuButton("bookVideoBtn").style.visibility.value);
            ButtonOf(buttons[1]).onClick.Invoke();
            Assert.Equal(UIE.Visibility.Hidden, MenuButton("bookVideoBtn").style.visibility.value);
            Frames(2.1f);
            ButtonOf(buttons[3]).onClick.Invoke();

            // Opening the video turns its button green and loads the current section's embed;
            // switching to section 0 reloads the view with that section's video.
            videoButton.onClick.Invoke();
            Frames(0.1f);
            Assert.True(Find<Transform>("VideoPanel").gameObject.activeSelf);
            Assert.Equal(Color.green, videoButton.GetComponent<Image>().color);
            var video = Find<VuplexPlatformPrefabLoader>("VideoPanel").GetCurrentInstance();
            Assert.Equal(Scenes.YoutubeEmbed + "equations-of-motion", video.WebView.Url);
            Frames(2.1f);
            ButtonOf(buttons[0]).onClick.Invoke();
            Frames(0.1f);
            video = Find<VuplexPlatformPrefabLoader>("VideoPanel").GetCurrentInstance();
            Assert.Equal(Scenes.YoutubeEmbed + "motion-and-rest", video.WebView.Url);

            // The menu button closes the video panel and sets the button back to white.
            Click("bookVideoBtn");
            Assert.False(Find<Transform>("VideoPanel").gameObject.activeSelf);
            Assert.Equal(Color.white, videoButton.GetComponent<Image>().color);
        }

        [Fact]
        public void ARefusedTopicsRequestLeavesTheBookWithoutPages()
        {
            using var server = new ChapterTopicsServer();
            // An empty token gets a 401: the failure is logged, no book page is ever set, and only
            // the start-up section 0 is recorded.
            SaveChapter(server, "");
            Shell();
            FrameLoop.RunUntil(() => Logged("Chapter topics request failed"), 5f, 0.02f, true);
            Assert.True(Logged("401"));
            Frames(0.1f);
            Assert.Null(PdfPage());
            Assert.Equal(new[] { 0 }, sectionsSet);
        }

        [Fact]
        public void TheVideoViewReturnsToItsVideoWhenThePageLeavesIt()
        {
            var root = Scenes.Root("Chapter");
            Scenes.ChapterShell(root, new List<string>(Sections), new List<SubSectionInfo>());
            Scenes.Wake(root);
            var video = Find<VideoManager>("VideoManager");
            // The video is set and toggled directly on VideoManager, with no tab involved.
            video.SetVideoUrl("motion-and-rest", 0);
            video.ToggleVideo();
            Frames(0.1f);
            var loader = Find<VuplexPlatformPrefabLoader>("VideoPanel");
            var view = loader.GetCurrentInstance();
            var tracker = view.GetComponent<VuplexCurrentUrlTracker>();
            Assert.Equal("VideoWebView_Runtime", view.name);
            Assert.True(tracker.isInitialized);

            // Loading another address makes the tracker send the view back to its initial embed
            // and log the reload.
            view.WebView.LoadUrl("https://elsewhere.example/ad");
            Assert.Equal(Scenes.YoutubeEmbed + "motion-and-rest", view.WebView.Url);
            Assert.Equal(Scenes.YoutubeEmbed + "motion-and-rest", tracker.currentUrl);
            Assert.True(Logged("Reloading InitialUrl"));

            var pdf = Find<VuplexPlatformPrefabLoader>("PdfView");
            // The loader keeps the initial URL, so an instance created after the old one is
            // destroyed opens the same page.
            pdf.SetInitialUrl("http://127.0.0.1/book.pdf");
            Assert.Equal("http://127.0.0.1/book.pdf", pdf.GetCurrentInstance().WebView.Url);
            pdf.DestroyCurrentInstance();
            Frames(0.1f);
            Assert.False(pdf.HasInstance());
            pdf.InstantiateForCurrentPlatform();
            Frames(0.1f);
            Assert.Equal("http://127.0.0.1/book.pdf", pdf.GetCurrentInstance().WebView.Url);
        }

        [Fact]
        public void TimelinePlaysPausesSeeksAndRestartsAtTheEnd()
        {
            var root = Scenes.Root("Chapter");
            // Builds a 2-second timeline. Playing for 1 s moves director time and slider together,
            // and the time text shows the slider value to two decimals.
            Scenes.Timeline(root, 2.0);
            Scenes.Wake(root);
            var play = Find<Button>("PlayButton");
            var slider = Find<Slider>("TimelineSlider");
            var director = Find<PlayableDirector>("Director");
            Frames(0.1f);

            play.onClick.Invoke();
            Assert.Equal("Pause", play.GetComponent<Image>().sprite.name);
            Frames(1f);
            Assert.Equal(director.time, slider.value, 1);
            Assert.Equal(slider.value.ToString("F2"), Find<TextMeshProUGUI>("TimeText").text);
            Assert.InRange(director.time, 0.9, 1.1);

            play.onClick.Invoke();
            Assert.Equal("Play", play.GetComponent<Image>().sprite.name);
            // While paused, moving the slider seeks the director to 1.5 s.
            slider.value = 1.5f;
            Assert.Equal(1.5, director.time, 3);

            // Playing from 1.5 s for 1 s runs past the end, so the director pauses at 2.00 and the
            // play icon returns.
            play.onClick.Invoke();
            Frames(1f);
            Assert.Equal(PlayState.Paused, director.state);
            Assert.Equal("Play", play.GetComponent<Image>().sprite.name);
            Assert.Equal("2.00", Find<TextMeshProUGUI>("TimeText").text);

            // Pressing play at the end restarts from 0 and plays.
            play.onClick.Invoke();
            Assert.Equal(0, director.time, 3);
            Assert.Equal(PlayState.Playing, director.state);
        }

        [Fact]
        public void SoundPanelSetsTheVolumeAndMutesEffectsAndMusic()
        {
            var audio = Scenes.Audio();
            var root = Scenes.Root("Chapter");
            Scenes.SoundPanel(root);
            Scenes.Wake(root);
            Frames(0.1f);
            var slider = Find<Slider>("VolumeSlider");
            var icon = Find<Image>("SfxButton");
            // The audio object's effects and music sources are read by field name to check their
            // mute flags.
            var sfx = (AudioSource)Wire.Get(audio, "sfxSource");
            var bgm = (AudioSource)Wire.Get(audio, "bgmSource");

            // The slider drives AudioListener.volume, and a value of 0 switches the icon to
            // SoundOff.
            slider.value = 0.4f;
            Assert.Equal(0.4f, AudioListener.volume);
            Assert.Equal("SoundOn", icon.sprite.name);
            slider.value = 0f;
            Assert.Equal("SoundOff", icon.sprite.name);

            // The effects button mutes the effects alone; the master keeps the slider's volume.
            slider.value = 0.4f;
            Find<Button>("SfxButton").onClick.Invoke();
            Assert.Equal("SoundOn", icon.sprite.name);
            Assert.Equal(0.4f, AudioListener.volume);
            Assert.True(sfx.mute);
            Find<Button>("SfxButton").onClick.Invoke();
            Assert.Equal(0.4f, slider.value);
            Assert.False(sfx.mute);

            // The music button mutes only the music source and grays itself, then restores both on
            // the second click.
            Find<Button>("BgmButton").onClick.Invoke();
            Assert.True(bgm.mute);
            Assert.Equal(Color.gray, Find<Image>("BgmButton").color);
            Find<Button>("BgmButton").onClick.Invoke();
            Assert.False(bgm.mute);
            Assert.Equal(Color.white, Find<Image>("BgmButton").color);
        }

        private static UIE.Button MenuButton(string name) =>
            UIE.UQueryExtensions.Q<UIE.Button>(Find<UIE.UIDocument>("MenuBar").rootVisualElement, name);

        /// <summary>
        /// Sends a pooled click event to the toolkit button, the way a real press arrives.
        /// </summary>
        private static void Click(string name) => MenuButton(name).SendEvent(UIE.ClickEvent.GetPooled());

        [Fact]
        public void MenuBarOpensItsLinksAndGoesBackToTheMenuInLandscape()
        {
            // Book 3, chapter 7 and the token go into the exam link's query. Starting in portrait
            // lets the test see the return to the menu in landscape.
            UserPreferences.SaveBookId(3);
            UserPreferences.SaveChapterId(7);
            UserPreferences.SaveAuthToken("tok-1");
            Screen.orientation = ScreenOrientation.Portrait;
            Shell();
            Frames(0.1f);

            // Each click logs an Application.OpenURL line, while keybBtn stays hidden.
            Click("cneBtn");
            Click("mslBtn");
            Click("mcqBtn");
            Assert.True(Logged("Application.OpenURL: https://learning-portal.example/contact"));
            Assert.Contains("Application.OpenURL: https://learning-portal.example/", Logs);
            Assert.True(Logged("Application.OpenURL: https://learning-portal.example/my-courses/3/exams/quick-mcq?chapterId=7&token=tok-1"));
            Assert.Equal(UIE.Visibility.Hidden, MenuButton("keybBtn").style.visibility.value);

            Click("MenuBtn");
            Frames(0.1f);
            Assert.Equal(Scenes.PhysicsSubject, ActiveScene);
            Assert.Equal(ScreenOrientation.Landscape, Screen.orientation);
        }

        [Fact]
        public void MenuButtonGoesToTheDemoSceneWhenComingFromTheDemo()
        {
            // These fields are static, so finally clears them; otherwise the demo route would
            // carry into later tests.
            MyBack.sceneTypeMyBack = "Demo";
            MyBack.demoSceneMyBack = "SceneListDemo";
            try
            {
                Shell();
                Frames(0.1f);
                Click("MenuBtn");
                Frames(0.1f);
                Assert.Equal("SceneListDemo", ActiveScene);
            }
            finally
            {
                MyBack.sceneTypeMyBack = null;
                MyBack.demoSceneMyBack = null;
            }
        }

        [Fact]
        public void MenuBarStartsMutedAndItsSoundControlsDriveTheAudio()
        {
            var audio = Scenes.Audio();
            Shell();
            Frames(0.1f);
            var bgm = (AudioSource)Wire.Get(audio, "bgmSource");
            var master = MenuButton("masterSoundBtn");
            var music = MenuButton("bgsoundBtn");
            // The bar starts with master volume 0, music muted, the Muted icon and a gray music
            // tint.
            Assert.Equal(0f, AudioListener.volume);
            Assert.True(bgm.mute);
            Assert.Equal("Muted", master.style.backgroundImage.value.sprite.name);
            Assert.Equal(Color.gray, music.style.unityBackgroundImageTintColor.value);

            // Unmuting the master gives volume 0.5 but leaves music gray until its own button
            // unmutes it.
            Click("masterSoundBtn");
            Assert.Equal(0.5f, AudioListener.volume);
            Assert.Equal("Unmuted", master.style.backgroundImage.value.sprite.name);
            Assert.Equal(Color.gray, music.style.unityBackgroundImageTintColor.value);
            Click("bgsoundBtn");
            Assert.False(bgm.mute);
            Assert.Equal(Color.white, music.style.unityBackgroundImageTintColor.value);

            var slider = UIE.UQueryExtensions.Q<UIE.Slider>(Find<UIE.UIDocument>("MenuBar").rootVisualElement, "soundSlider");
            slider.value = 0.8f;
            Assert.Equal(0.8f, AudioListener.volume);
            // Sliding to 0 puts both icons back in their muted look.
            slider.value = 0f;
            Assert.Equal("Muted", master.style.backgroundImage.value.sprite.name);
            Assert.Equal(Color.gray, music.style.unityBackgroundImageTintColor.value);

            // After half a second, mslBtn has grown beyond scale 1.
            Frames(0.5f);
            Assert.True(MenuButton("mslBtn").transform.scale.x > 1f);
        }

        [Fact]
        public void SubMenuOpensFromItsIconAndClosesOnAClickOutsideTheUI()
        {
            Shell();
            Frames(0.1f);
            var subMenu = Find<Transform>("SubMenu").gameObject;
            var icon = Find<Button>("SubMenuIcon");
            // Opening the sub-menu hides its icon, and the opinion button then logs its URL.
            icon.onClick.Invoke();
            Assert.True(subMenu.activeSelf);
            Assert.False(icon.gameObject.activeSelf);

            Frames(0.05f);
            Find<Button>("OpinionButton").onClick.Invoke();
            Assert.True(Logged("Application.OpenURL: " + Scenes.OpinionUrl));

            var events = Find<UnityEngine.EventSystems.EventSystem>("EventSystem");
            // A press over UI keeps the sub-menu open; the same press with pointerOverUI false
            // closes it and shows the icon again.
            events.pointerOverUI = true;
            Input.PressMouse();
            Frames(0.05f);
            Input.ReleaseMouse();
            Assert.True(subMenu.activeSelf);

            events.pointerOverUI = false;
            Input.PressMouse();
            Frames(0.05f);
            Input.ReleaseMouse();
            Assert.False(subMenu.activeSelf);
            Assert.True(icon.gameObject.activeSelf);
        }

        [Fact]
        public void AClickOnTheToolkitPanelCountsAsOutsideAndClosesTheSubMenu()
        {
            Shell();
            Frames(0.1f);
            Find<Button>("SubMenuIcon").onClick.Invoke();
            var events = Find<UnityEngine.EventSystems.EventSystem>("EventSystem");
            // Although the pointer counts as over UI, the selected object carries a
            // PanelEventHandler, so the press is treated as outside and closes the sub-menu.
            events.pointerOverUI = true;
            events.currentSelectedGameObject = Find<UIE.UIDocument>("MenuBar").gameObject;
            events.currentSelectedGameObject.AddComponent<UIE.PanelEventHandler>();
            Input.PressMouse();
            Frames(0.05f);
            Assert.False(Find<Transform>("SubMenu").gameObject.activeSelf);
        }

        [Fact]
        public void TabArrowsShowFromTheScrollPosition()
        {
            Shell();
            var scroll = Find<ScrollRect>("BottomTabs");
            var left = Find<Button>("LeftArrow").gameObject;
            var right = Find<Button>("RightArrow").gameObject;
            // Normalized positions run from 0 at the left end to 1 at the right end, and the
            // arrows update only after frames run.
            scroll.horizontalNormalizedPosition = 0.5f;
            Frames(0.05f);
            Assert.True(left.activeSelf && right.activeSelf);
            // Each arrow shows only while there is more to see on its side.
            scroll.horizontalNormalizedPosition = 1f;
            Frames(0.05f);
            Assert.True(left.activeSelf);
            Assert.False(right.activeSelf);
            scroll.horizontalNormalizedPosition = 0f;
            Frames(0.05f);
            Assert.False(left.activeSelf);
            Assert.True(right.activeSelf);
        }
    }
}
