/*
 * Drives the menu scene through its buttons and checks what becomes visible: subject tiles colored
 * by purchase state, purchase and profile pop-ups that scale in from zero, scene loads for owned
 * subjects, and links opened for buying or deleting an account. Each test first stores a session
 * in PlayerPrefs and registers the same token with the sign-in scene before the menu opens. The
 * order matters, because the stored values must exist when the menu starts.
 */
using System;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuSceneTests : EngineTest
    {
        /// <summary>Opens the menu with a session the sign-in stand-in accepts, so it stays.</summary>
        private void OpenSignedIn()
        {
            Scenes.SignIn.AddUser("token-menu", "rahim");
            PlayerPrefs.SetString("SavedAuthToken", "token-menu");
            PlayerPrefs.SetString("LoggedInUsername", "rahim");
            // The expiry is stored as Unix seconds one hour ahead, cast to int, so the session
            // still counts as valid for the whole test.
            PlayerPrefs.SetInt("TokenExpiry", (int)DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds());
            FollowScenes();
            Open(Scenes.Menu);
            Frames(0.1f);
        }

        /// <summary>
        /// Looks objects up by Transform rather than by a component, so plain panels without a
        /// Button or Image can still be found and their active state read.
        /// </summary>
        private static GameObject Object(string name) => Find<Transform>(name).gameObject;

        [Fact]
        public void ALockedSubjectOpensThePurchasePanelAndBuyOpensTheLink()
        {
            OpenSignedIn();
            var physics = Find<Button>("PhysicsButton");
            // Gray marks a subject that is missing from the stored purchase list.
            Assert.Equal(Color.gray, physics.GetComponent<Image>().color);

            physics.onClick.Invoke();
            Assert.True(Object("PurchasePanel").activeSelf);
            // The box is at zero scale the moment the panel opens and at full scale after 0.6 s of
            // frames. Opening it never leaves the menu scene.
            Assert.Equal(Vector3.zero, Object("PurchaseBox").transform.localScale);
            Frames(0.6f);
            Assert.Equal(Vector3.one, Object("PurchaseBox").transform.localScale);
            Assert.Equal(Scenes.Menu, ActiveScene);

            Find<Button>("BuyButton").onClick.Invoke();
            // Buying is checked through the logged URL call, and the purchase panel closes.
            Assert.True(Logged("Application.OpenURL: https://wellalio.com/all-courses/24"));
            Assert.False(Object("PurchasePanel").activeSelf);

            // Reopening the panel and pressing the hide button checks the second way to close it.
            physics.onClick.Invoke();
            Find<Button>("HidePurchaseButton").onClick.Invoke();
            Assert.False(Object("PurchasePanel").activeSelf);
        }

        [Fact]
        public void APurchasedSubjectLoadsItsSceneInPortraitAndOnlyWholeIdsCount()
        {
            // Only exact comma-separated entries unlock a subject: with this list, chemistry shows
            // white and physics stays gray.
            PlayerPrefs.SetString("PurchasedSubjects", "111,12");
            // Starting in landscape lets the test see the orientation switch to portrait when the
            // subject scene loads.
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            OpenSignedIn();
            var chemistry = Find<Button>("ChemistryButton");
            Assert.Equal(Color.white, chemistry.GetComponent<Image>().color);
            Assert.Equal(Color.gray, Find<Button>("PhysicsButton").GetComponent<Image>().color);

            Find<Button>("PhysicsButton").onClick.Invoke();
            Assert.True(Object("PurchasePanel").activeSelf);
            // An owned subject loads its scene even while another subject's purchase panel is
            // still open.
            chemistry.onClick.Invoke();
            Frames(0.1f);
            Assert.Equal(Scenes.ChemistrySubject, ActiveScene);
            Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        }

        [Fact]
        public void TheBuyTextPanelStartsHiddenAndItsExitHidesIt()
        {
            OpenSignedIn();
            var panel = Object("BuyTextPanel");
            Assert.False(panel.activeSelf);
            // Nothing in this test opens the panel, so it is shown by hand to check only that its
            // exit button hides it.
            panel.SetActive(true);
            Find<Button>("BuyTextExitButton").onClick.Invoke();
            Assert.False(panel.activeSelf);
        }

        [Fact]
        public void TheProfileButtonTogglesThePanelAndPopsItsContentIn()
        {
            OpenSignedIn();
            var button = Find<Button>("ProfileButton");
            button.onClick.Invoke();
            Assert.True(Object("ProfilePanel").activeSelf);
            // This uses the same pop-in as the purchase box. A second press of the same profile
            // button closes the panel.
            Assert.Equal(Vector3.zero, Object("ProfileContent").transform.localScale);
            Frames(0.6f);
            Assert.Equal(Vector3.one, Object("ProfileContent").transform.localScale);
            button.onClick.Invoke();
            Assert.False(Object("ProfilePanel").activeSelf);
        }

        [Fact]
        public void DeleteAccountYesOpensTheLinkAndNoHidesThePanel()
        {
            OpenSignedIn();
            Find<Button>("ProfileButton").onClick.Invoke();
            Frames(0.1f);
            Find<Button>("DeleteYesButton").onClick.Invoke();
            Assert.True(Logged("Application.OpenURL: https://learning-portal.example/account/delete"));
            // Yes opens the deletion link but leaves the confirmation panel up; only No hides it.
            Assert.True(Object("DeleteAccountPanel").activeSelf);
            Find<Button>("DeleteNoButton").onClick.Invoke();
            Assert.False(Object("DeleteAccountPanel").activeSelf);
        }
    }
}
