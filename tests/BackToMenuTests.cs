/*
 * Checks the ways back to a menu: the Escape key on a chapter screen, the UI Toolkit menu button,
 * and the local back button that comes up with a MenuBarHandler's content panel. Each test opens
 * or builds a scene and runs frames for a tenth of a second so its scripts start. It then acts, or
 * lets the scripts start, and asserts the active scene, the screen orientation, which objects are
 * active or what was logged. Two tests hide and reshow the root before acting, so they also check
 * that the scripts' hookups survive being disabled and enabled again.
 */
using Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ClickEvent = UnityEngine.UIElements.ClickEvent;
using UIButton = UnityEngine.UIElements.Button;
using UIDocument = UnityEngine.UIElements.UIDocument;

namespace Tests
{
    public class BackToMenuTests : EngineTest
    {
        /// <summary>
        /// Used as the first scene of the toolkit test, so the menu button is pressed from a scene
        /// other than the menu it must load.
        /// </summary>
        private const string Chapter = "ChapterScene";

        [Fact]
        public void EscapeOnAScreenLoadsTheChapterMenuInPortrait()
        {
            Open(nameof(EP_mgh_Calc));
            // Landscape is set first so that the Portrait assert below proves the back-to-menu
            // step turned the screen, rather than finding it portrait already.
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            Frames(0.1f);
            Input.PressKey(KeyCode.Escape);
            Frames(0.1f);
            // Escape from the EP_mgh_Calc screen is expected to land in the physics subject scene,
            // not in Scenes.Menu.
            Assert.Equal(Scenes.PhysicsSubject, ActiveScene);
            Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
            Assert.True(Logged("Escape key pressed"));
        }

        [Fact]
        public void TheToolkitMenuButtonLoadsTheMenuInPortrait()
        {
            SceneManager.SetFirstScene(Chapter);
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            var root = Scenes.Root("MenuBarDocument");
            var menuButton = new UIButton { name = "MenuBtn" };
            root.AddComponent<UIDocument>().rootVisualElement.Add(menuButton);
            // The manager's menuScene field is given Scenes.Menu, the scene the click must load.
            Wire.Set(root.AddComponent<PhysicMenuManager>(), "menuScene", Scenes.Menu);
            Scenes.Wake(root);
            Frames(0.1f);
            // The menu bar is hidden and shown again before the click, as its panel can be.
            root.SetActive(false);
            root.SetActive(true);
            // In the UIElements Button here, a ClickEvent sent to the element runs its registered
            // callback, which raises clicked.
            menuButton.SendEvent(ClickEvent.GetPooled());
            Frames(0.1f);
            Assert.Equal(Scenes.Menu, ActiveScene);
            Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        }

        [Fact]
        public void TheLocalBackButtonShowsWithAContentPanelAndBringsTheMenuBarBack()
        {
            var root = Scenes.Root("Chapter");
            var bar = Wire.Child(root, "MenuBar");
            var open = Wire.Add<Button>(bar, "VideosButton");
            var content = Wire.Child(root, "Videos");
            content.SetActive(false);
            var handler = root.AddComponent<MenuBarHandler>();
            Wire.Set(handler, "menuBar", bar);
            Wire.Set(handler, "menuBarButtons", new[] { new MenuBarHandler.MenuBarButton { button = open, content = content } });
            var backBar = Wire.Child(root, "BackBar");
            var back = Wire.Add<Button>(backBar, "LocalBack");
            backBar.SetActive(false);
            var local = root.AddComponent<LocalBackButton>();
            Wire.Set(local, "menuBarHandler", handler);
            Wire.Set(local, "localBackButton", back);
            Scenes.Wake(root);
            Frames(0.1f);

            // Opening the videos entry hides the menu bar and shows both its content panel and the
            // back bar; the back button then reverses all three.
            open.onClick.Invoke();
            Assert.False(bar.activeSelf);
            Assert.True(content.activeSelf);
            Assert.True(backBar.activeSelf);
            back.onClick.Invoke();
            Assert.True(bar.activeSelf);
            Assert.False(content.activeSelf);
            Assert.False(backBar.activeSelf);

            // Hidden and shown again, the chapter's back button still comes with a content panel.
            root.SetActive(false);
            root.SetActive(true);
            open.onClick.Invoke();
            Assert.True(backBar.activeSelf);
        }

        [Fact]
        public void TheLocalBackButtonWithoutAMenuBarLogsTheMissingReference()
        {
            var root = Scenes.Root("Chapter");
            Wire.Set(root.AddComponent<LocalBackButton>(), "localBackButton", Wire.Add<Button>(root, "LocalBack"));
            Scenes.Wake(root);
            Frames(0.1f);
            // With menuBarHandler left unset, the script is expected to log this message once it
            // starts.
            Assert.True(Logged("MenuBarHandler: Require MenuBarHandler reference"));
        }
    }
}
