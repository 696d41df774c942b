/*
 * Defines the scene-name constants, a lazily created sign-in server, and the menu scene builder.
 * BuildMenu makes two roots. One is a session object whose manager gets the server's user-view URL
 * and the login scene name. The other is a menu canvas holding the subject picker, the purchase
 * panel, the profile panel with account deletion, and a buy-text notice. Components are linked by
 * field name through Wire.Set, the panels are hidden once wired, and both roots are woken at the
 * end.
 */
using Servers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>
        /// The session manager and subject buttons refer to scenes by these names, so the names
        /// must match the scenes they open.
        /// </summary>
        public const string Login = "LoginScene";
        public const string PhysicsSubject = "PhysicsSubjectScene";
        public const string ChemistrySubject = "ChemistrySubjectScene";

        /// <summary>
        /// This is created on the first read of SignIn and returned unchanged on every later read.
        /// </summary>
        private static SignInServer signIn;

        /// <summary>The sign-in service's loopback stand-in, started with the first menu scene.</summary>
        public static SignInServer SignIn => signIn ??= new SignInServer();

        [Scene(Menu)]
        public static void BuildMenu()
        {
            var session = Root("SessionManager");
            var sessionManager = session.AddComponent<SesionManager>();
            Wire.Set(sessionManager, "userViewUrl", SignIn.UserViewUrl);
            Wire.Set(sessionManager, "loginSceneName", Login);

            var root = Root("MenuCanvas");
            var picker = Wire.Child(root, "SubjectPicker");
            var course = picker.AddComponent<CourseManager>();
            var purchasePanel = Wire.Child(root, "PurchasePanel");
            var purchaseBox = Wire.Child(purchasePanel, "PurchaseBox");
            // Two buttons, each carrying a subject id as given and the scene it opens.
            Wire.Set(course, "subjectButtons", new[]
            {
                SubjectButton(picker, "PhysicsButton", "Physics", 11, PhysicsSubject),
                SubjectButton(picker, "ChemistryButton", "Chemistry", 12, ChemistrySubject)
            });
            Wire.Set(course, "purchasePanner", purchasePanel);
            Wire.Set(course, "purchaseGameObject", purchaseBox);
            Wire.Set(course, "purchasePannerHideButton", Wire.Add<Button>(purchaseBox, "HidePurchaseButton"));
            Wire.Set(course, "purchaseButton", Wire.Add<Button>(purchaseBox, "BuyButton"));
            Wire.Set(course, "activeColor", Color.white);
            Wire.Set(course, "inactiveColor", Color.gray);
            Wire.Add<TextMeshProUGUI>(purchaseBox, "PurchaseText").text = "Buy this course to open it.";
            // The purchase panel is hidden after its box, buttons and text are wired, so it starts
            // closed.
            purchasePanel.SetActive(false);
            // SubjectManager sits on the same picker object and is linked to the course manager.
            Wire.Set(picker.AddComponent<SubjectManager>(), "subjectController", course);

            var profile = Wire.Child(root, "Profile");
            var profilePanel = Wire.Child(profile, "ProfilePanel");
            Wire.Child(profilePanel, "Dim");
            var content = Wire.Child(profilePanel, "ProfileContent");
            var deletePanel = Wire.Child(content, "DeleteAccountPanel");
            var delete = deletePanel.AddComponent<DeleteAccount>();
            Wire.Set(delete, "yesBtn", Wire.Add<Button>(deletePanel, "DeleteYesButton"));
            Wire.Set(delete, "noBtn", Wire.Add<Button>(deletePanel, "DeleteNoButton"));
            Wire.Set(delete, "url", "https://learning-portal.example/account/delete");
            Wire.Set(delete, "deletePanel", deletePanel);
            // The profile panel, including the delete panel inside it, starts hidden.
            // ProfileManage receives both its button and this panel.
            profilePanel.SetActive(false);
            var profileManage = profile.AddComponent<ProfileManage>();
            Wire.Set(profileManage, "profileBtn", Wire.Add<Button>(profile, "ProfileButton"));
            Wire.Set(profileManage, "profilePanel", profilePanel);

            var buyText = Wire.Child(root, "BuyText");
            var buyTextPanel = Wire.Child(buyText, "BuyTextPanel");
            Wire.Child(buyTextPanel, "Dim");
            var buyTextBox = Wire.Child(buyTextPanel, "BuyTextBox");
            Wire.Add<TextMeshProUGUI>(buyTextBox, "BuyTextMessage").text = "Courses are bought on the website.";
            var buyTextManager = buyText.AddComponent<BuyTextPanel>();
            Wire.Set(buyTextManager, "exitBtn", Wire.Add<Button>(buyTextBox, "BuyTextExitButton"));
            // The buy-text panel stays active, unlike the purchase and profile panels.
            Wire.Set(buyTextManager, "panel", buyTextPanel);

            Wake(session);
            Wake(root);
        }

        /// <summary>
        /// Each subject button gets an Image and a text-label child. It is returned as a
        /// course-manager entry carrying its id and target scene.
        /// </summary>
        private static CourseManager.SubjectButton SubjectButton(GameObject parent, string name, string label, int id, string scene)
        {
            var button = Wire.Add<Button>(parent, name);
            button.gameObject.AddComponent<Image>();
            Wire.Add<TextMeshProUGUI>(button.gameObject, name + "Label").text = label;
            return new CourseManager.SubjectButton { subjectId = id, button = button, scenesName = scene };
        }
    }
}
