/*
 * Assembles the shell shared by chapter screens under a given root. It adds a PDF web view and a
 * hidden video panel, each loaded through its own platform prefab loader, plus a video manager and
 * a chapter API object that holds both. The bottom tab bar is locked past a given count and
 * scrolls with arrow buttons, and a sub-section list takes its sections from the tabs. A submenu
 * with an opinion link, a UI Toolkit menu bar, a sound panel and a timeline complete the shell.
 * Web views and both button kinds are templates marked as prefabs. Audio builds the sound manager
 * separately, outside any chapter root.
 */
using System.Collections.Generic;
using Script.Audio;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.UI;
using Utilities;
using Vuplex.WebView;

namespace Start
{
    /// <summary>
    /// The chapter screen's shell, as each chapter scene holds it: the bottom section tabs, the
    /// sub-section list, the book's PDF view, the video panel, the chapter topics request, the menu
    /// bar, the sound panel and the timeline.
    /// Built under a chapter scene's root before it wakes.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// The prefix handed only to the video web view's URL tracker.
        /// </summary>
        public const string YoutubeEmbed = "https://www.youtube.com/embed/";

        /// <summary>freeSections &lt; 0: every section is open; otherwise the rest are locked.</summary>
        public static void ChapterShell(GameObject root, List<string> sections, List<SubSectionInfo> subSections, int freeSections = -1)
        {
            // The book object goes only to the transition, which the tab controller later receives
            // as uiTransition.
            var book = Wire.Child(root, "BookUI");
            var transition = root.AddComponent<UITransition>();
            Wire.Set(transition, "bookUI", book);

            // The book's PDF view.
            var pdfView = Wire.Child(root, "PdfView");
            // The loader is given the PDF view itself as its object to disable.
            var pdfLoader = pdfView.AddComponent<VuplexPlatformPrefabLoader>();
            Wire.Set(pdfLoader, "desktopPrefab", WebViewPrefab("PdfWebView", false));
            Wire.Set(pdfLoader, "initialUrl", "");
            Wire.Set(pdfLoader, "DisableObject", pdfView);
            var pdfUrl = pdfView.AddComponent<VuplexPdfUrl>();
            // The references run api → pdfUrl → loader; this is the chapter API's only link to the
            // PDF view.
            Wire.Set(pdfUrl, "vuplexPlatformPrefabLoader", pdfLoader);

            // The video panel, hidden until the video button opens it.
            var videoPanel = Wire.Child(root, "VideoPanel");
            // The video loader names this same panel as its DisableObject, and the video manager
            // holds it as youtubePanel.
            videoPanel.SetActive(false);
            var videoLoader = videoPanel.AddComponent<VuplexPlatformPrefabLoader>();
            // Unlike the PDF prefab, this one carries a URL tracker, and its loader gets no
            // initial URL.
            Wire.Set(videoLoader, "desktopPrefab", WebViewPrefab("VideoWebView", true));
            Wire.Set(videoLoader, "DisableObject", videoPanel);
            var video = Wire.Add<VideoManager>(root, "VideoManager");
            Wire.Set(video, "youtubePanel", videoPanel);
            Wire.Set(video, "VuplexPlatformPrefabLoader", videoLoader);

            var videoButton = Wire.Add<Button>(root, "VideoButton");
            // VideoUIReferences sits on the button and gets the button, an Image on the same
            // object and the video manager.
            var videoUI = videoButton.gameObject.AddComponent<VideoUIReferences>();
            Wire.Set(videoUI, "videoBtn", videoButton);
            Wire.Set(videoUI, "videoBtnImage", videoButton.gameObject.AddComponent<Image>());
            Wire.Set(videoUI, "VideoManager", video);

            var api = Wire.Add<ChapterAPIManager>(root, "ChapterAPI");
            Wire.Set(api, "vuplexPdfUrl", pdfUrl);
            Wire.Set(api, "videoManager", video);

            // The bottom section tabs and their arrows.
            // A template, as a prefab asset is: its fields are set before any copy wakes.
            var tabButton = FrameLoop.AsPrefab(new GameObject("SectionButton"));
            // The button, image and label all live on or under the one SectionButton object.
            var panelButton = tabButton.AddComponent<BottomPanelButton>();
            Wire.Set(panelButton, "m_Button", tabButton.AddComponent<Button>());
            Wire.Set(panelButton, "m_Image", tabButton.AddComponent<Image>());
            Wire.Set(panelButton, "m_Text", Wire.Add<TextMeshProUGUI>(tabButton, "Label"));

            var tabsObject = Wire.Child(root, "BottomTabs");
            // A negative freeSections keeps the plain controller; zero or more picks the locking
            // subclass. For example, the chapter default of 3 leaves the first three tabs open.
            BottomTabController tabs = freeSections < 0
                ? tabsObject.AddComponent<BottomTabController>()
                : tabsObject.AddComponent<BottomTabWithLock>();
            // freeButtonCount is set only under the same test as the subclass, since only that
            // component is given the field.
            if (freeSections >= 0) Wire.Set(tabs, "freeButtonCount", freeSections);
            Wire.Set(tabs, "m_SectionList", sections);
            Wire.Set(tabs, "m_BottomPanelButtonPrefab", panelButton);
            // Colours are RGBA in 0..1: active is a light blue (0.2, 0.6, 1), inactive a mid grey.
            Wire.Set(tabs, "m_ActiveColor", new Color(0.2f, 0.6f, 1f, 1f));
            Wire.Set(tabs, "m_InactiveColor", new Color(0.5f, 0.5f, 0.5f, 1f));
            Wire.Set(tabs, "m_InteractableColor", Color.white);
            Wire.Set(tabs, "uiTransition", transition);
            Wire.Set(tabs, "chapterAPIManager", api);
            // The tab and scroll controllers share the same two arrows: the tabs get each Button,
            // the scroll controller its GameObject.
            var tabScroll = tabsObject.AddComponent<TabSliderController>();
            Wire.Set(tabScroll, "scrollRect", tabsObject.AddComponent<ScrollRect>());
            foreach (var side in new[] { "leftArrow", "rightArrow" })
            {
                // The field name picks the object name: "leftArrow" gives LeftArrow, the other
                // gives RightArrow.
                var arrow = Wire.Add<Button>(root, side == "leftArrow" ? "LeftArrow" : "RightArrow");
                arrow.gameObject.AddComponent<Image>();
                Wire.Set(tabs, side, arrow);
                Wire.Set(tabScroll, side, arrow.gameObject);
            }

            // The sub-section list under the section title.
            var subButton = new GameObject("SubSectionButton");
            // This template has a Button and a Label child but no script. The handler receives its
            // Transform and builds buttons under SubSectionList.
            subButton.AddComponent<Button>();
            Wire.Add<TextMeshProUGUI>(subButton, "Label");
            FrameLoop.AsPrefab(subButton);
            var subObject = Wire.Child(root, "SubSections");
            var handler = subObject.AddComponent<UIManagerSubSectionHandler>();
            // The handler gets the tab controller built above as its section source.
            Wire.Set(handler, "sectionListSource", tabs);
            Wire.Set(handler, "subSectionButton", subButton.transform);
            Wire.Set(handler, "buttonParent", Wire.Child(subObject, "SubSectionList").transform);
            Wire.Set(handler, "sectionTitleOnSubSection", Wire.Add<TextMeshProUGUI>(subObject, "SectionTitle"));
            Wire.Set(handler, "subSectionInfos", subSections);
            handler.UseUIManagerSubSections = true;

            // The submenu, closed by a click outside the UI.
            Wire.Add<EventSystem>(root, "EventSystem");
            var subMenu = Wire.Add<SubMenuBottomController>(root, "SubMenuBar");
            var icon = Wire.Add<Button>(subMenu.gameObject, "SubMenuIcon");
            subMenu.subMenuIcon = icon.gameObject;
            subMenu.subMenu = Wire.Child(subMenu.gameObject, "SubMenu");
            // The submenu starts closed; the icon button and the opinion panel live under the bar.
            subMenu.subMenu.SetActive(false);
            Wire.Set(subMenu, "subMenuIconButton", icon);
            var opinion = Wire.Add<MenuBarSectionController>(subMenu.subMenu, "OpinionPanel");
            Wire.Set(opinion, "opnionBtn", Wire.Add<Button>(opinion.gameObject, "OpinionButton"));
            // The opinion button's target is the OpinionUrl constant.
            Wire.Set(opinion, "URL", OpinionUrl);

            // The menu bar gets the same video manager as the video button and the chapter API.
            MenuBar(root, video);
            SoundPanel(Wire.Child(root, "SoundPanel"));
            // Every chapter timeline runs for ChapterTimelineSeconds, 10 s.
            Timeline(Wire.Child(root, "Timeline"), ChapterTimelineSeconds);
        }

        public const double ChapterTimelineSeconds = 10.0;

        public const string OpinionUrl = "https://learning-portal.example/opinion";

        /// <summary>The UI Toolkit menu bar, its tree as the UXML holds it.</summary>
        private static void MenuBar(GameObject root, VideoManager video)
        {
            // The document's visual tree is filled in code rather than from an asset: eight
            // buttons by name and a sound slider.
            var document = Wire.Add<UnityEngine.UIElements.UIDocument>(root, "MenuBar");
            var tree = document.rootVisualElement;
            foreach (var name in new[] { "MenuBtn", "cneBtn", "mslBtn", "mcqBtn", "keybBtn", "bookVideoBtn", "bgsoundBtn", "masterSoundBtn" })
            {
                var button = new UnityEngine.UIElements.Button { name = name };
                // The video button starts hidden until a section has a video.
                if (name == "bookVideoBtn") button.style.visibility = UnityEngine.UIElements.Visibility.Hidden;
                tree.Add(button);
            }
            // The slider's low value stays at its default of 0, so the volume ranges 0 to 1.
            tree.Add(new UnityEngine.UIElements.Slider { name = "soundSlider", highValue = 1f });

            var bar = document.gameObject.AddComponent<MenuBarController>();
            Wire.Set(bar, "_uiDocument", document);
            Wire.Set(bar, "videoManager", video);
            Wire.Set(bar, "physicMenuScene", PhysicsSubject);
            // Two placeholder sprites, given in the order Muted, Unmuted.
            Wire.Set(bar, "mvbSprite", new[] { new Sprite { name = "Muted" }, new Sprite { name = "Unmuted" } });
            Wire.Set(bar, "activeColor", Color.white);
            Wire.Set(bar, "deActiveColor", Color.gray);
        }

        /// <summary>A web view prefab; the video one keeps its page with a URL tracker.</summary>
        private static CanvasWebViewPrefab WebViewPrefab(string name, bool tracked)
        {
            // Components are added first; the object is marked as a prefab only once it is
            // complete.
            var go = new GameObject(name);
            var prefab = go.AddComponent<CanvasWebViewPrefab>();
            if (tracked)
            {
                var tracker = go.AddComponent<VuplexCurrentUrlTracker>();
                // Only the tracked (video) prefab gets a tracker, and only with the YouTube embed
                // prefix.
                Wire.Set(tracker, "urlForEmbededYoutube", YoutubeEmbed);
            }
            FrameLoop.AsPrefab(go);
            return prefab;
        }

        /// <summary>A timeline with its play button, time text and slider.</summary>
        public static void Timeline(GameObject root, double duration)
        {
            var director = Wire.Add<PlayableDirector>(root, "Director");
            // The same duration sets the slider's maximum below, so for a chapter the slider runs
            // 0 to 10.
            director.duration = duration;
            var play = Wire.Add<Button>(root, "PlayButton");
            play.gameObject.AddComponent<Image>();
            var controller = root.AddComponent<TimeLineController>();
            Wire.Set(controller, "playableDirector", director);
            Wire.Set(controller, "toggleButton", play);
            Wire.Set(controller, "playSprite", new Sprite { name = "Play" });
            Wire.Set(controller, "pauseSprite", new Sprite { name = "Pause" });
            Wire.Set(controller, "timeDisplay", Wire.Add<TextMeshProUGUI>(root, "TimeText"));
            // Both the play button's and the slider's listeners are attached here in code.
            play.onClick.AddListener(controller.TogglePlayPause);

            var slider = Wire.Add<Slider>(root, "TimelineSlider");
            slider.maxValue = (float)duration;
            var ui = root.AddComponent<TimeLineUI>();
            Wire.Set(ui, "timelineSlider", slider);
            Wire.Set(ui, "timelineControl", controller);
            // The listener ignores the value v; the UI is given the slider itself to read.
            slider.onValueChanged.AddListener(v => ui.OnSliderValueChanged());
        }

        /// <summary>The app's sound settings, kept across scenes.</summary>
        public static AudioManager Audio()
        {
            var go = new GameObject("AudioManager");
            // The object stays inactive while its AudioManager and sources are added and wired. It
            // is activated once, so the manager first wakes with bgmSource and sfxSource set.
            go.SetActive(false);
            var audio = go.AddComponent<AudioManager>();
            var bgm = go.AddComponent<AudioSource>();
            // The first AudioSource loops and becomes bgmSource; the second, added unchanged,
            // becomes sfxSource.
            bgm.loop = true;
            Wire.Set(audio, "bgmSource", bgm);
            Wire.Set(audio, "sfxSource", go.AddComponent<AudioSource>());
            go.SetActive(true);
            return audio;
        }

        /// <summary>The chapter's sound panel: volume slider, SFX and BGM buttons.</summary>
        public static void SoundPanel(GameObject root)
        {
            var panel = root.AddComponent<AudioUIController>();
            var sfx = Wire.Add<Button>(root, "SfxButton");
            var bgm = Wire.Add<Button>(root, "BgmButton");
            // ButtonColorControll sits on the BGM button and works on that button's own Image; the
            // panel receives this controller too.
            var colors = bgm.gameObject.AddComponent<ButtonColorControll>();
            Wire.Set(colors, "buttonImage", bgm.gameObject.AddComponent<Image>());
            Wire.Set(panel, "bgmButton", bgm);
            Wire.Set(panel, "sfxButton", sfx);
            Wire.Set(panel, "slider", Wire.Add<Slider>(root, "VolumeSlider"));
            Wire.Set(panel, "onImage", new Sprite { name = "SoundOn" });
            Wire.Set(panel, "offImage", new Sprite { name = "SoundOff" });
            // The SFX button's Image is the panel's soundButtonImage, alongside the SoundOn and
            // SoundOff sprites.
            Wire.Set(panel, "soundButtonImage", sfx.gameObject.AddComponent<Image>());
            Wire.Set(panel, "buttonColorControll", colors);
        }
    }
}
