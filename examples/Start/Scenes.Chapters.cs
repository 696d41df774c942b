using System.Collections.Generic;
using System.Linq;
using Servers;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>The scene list demo of ExampleTest; no scene leads to it.</summary>
        public const string SceneListDemo = "SceneListDemo";

        public const int PhysicsBookId = 11;

        private static ChapterTopicsServer topics;

        /// <summary>The book portal's chapter topics API: its loopback stand-in, started with the first chapter menu.</summary>
        public static ChapterTopicsServer Topics => topics ??= new ChapterTopicsServer();

        /// <summary>The physics chapter menu, which the subject picker opens behind its purchase gate.</summary>
        [Scene(PhysicsSubject)]
        public static void BuildChapterMenu()
        {
            var loaderRoot = Root("Addressable_SceneLoader_Menu");
            var manager = loaderRoot.AddComponent<AddressableAndroidSceneManager>();
            LoadingOverlay(manager);
            manager.sceneList = PhysicsChapters.Select(c => new AssetReference(c.scene)).ToList();
            manager.chapterIds = PhysicsChapters.Select(c => c.id).ToList();
            manager.bookId = PhysicsBookId;
            Wire.Set(manager, "pdfApiEndpoint", Topics.EndPoint);
            Wake(loaderRoot);

            var root = Root("ChapterMenuCanvas");
            var topBar = Wire.Child(root, "TopBar");
            var topBarInfo = topBar.AddComponent<MenuSceneTopBarInfoController>();
            Wire.Set(topBarInfo, "subjectBg", Wire.Add<Image>(topBar, "SubjectBg"));
            Wire.Set(topBarInfo, "subjectName", Wire.Add<TextMeshProUGUI>(topBar, "SubjectName"));
            Wire.Set(topBarInfo, "subjectBgImage", new Sprite { name = "PhysicsBackground" });
            Wire.Set(topBarInfo, "subjectNameText", "Physics");

            var holder = root.AddComponent<MenuSceneChapterInfoHolder>();
            // The loader is kept across scenes: coming back, this copy destroys itself and the first one takes the cards.
            holder.sceneManager = AddressableAndroidSceneManager.Instance;
            holder.chapterInfo = PhysicsChapters.Select(c => new MenuSceneChapterInfo
            {
                chapterTitle = c.name,
                chapterCoverImage = new Sprite { name = c.name + " Cover" },
                chapterNumberText = c.number,
                chapterName = c.name
            }).ToList();
            var loader = Wire.Child(root, "ChapterList").AddComponent<MenuSceneChapterLoader>();
            Wire.Set(loader, "infoHolder", holder);
            Wire.Set(loader, "chapterCardPrefab", ChapterCardPrefab().transform);
            Wake(root);
        }

        /// <summary>A scene loader's overlay ("LoadingUI": a fill image and a text), hidden until a load shows it.</summary>
        public static void LoadingOverlay(Component loader)
        {
            var overlay = Wire.Child(loader.gameObject, "LoadingUI");
            overlay.SetActive(false);
            Wire.Set(loader, "loadingUI", overlay);
            Wire.Set(loader, "loadingImage", Wire.Add<Image>(overlay, "LoadingImage"));
            Wire.Set(loader, "loadingText", Wire.Add<TextMeshProUGUI>(overlay, "LoadingText"));
        }

        /// <summary>A chapter card: a button with its cover, number, name and status image.</summary>
        public static GameObject ChapterCardPrefab()
        {
            var card = new GameObject("ChapterCardPrefab_Potrait");
            card.AddComponent<Image>();
            card.AddComponent<Button>();
            var controller = card.AddComponent<ChapterCardController>();
            controller.chapterCoverImage = Wire.Add<Image>(card, "Cover");
            controller.chapterNumberText = Wire.Add<Text>(card, "Number");
            controller.chapterName = Wire.Add<Text>(card, "Name");
            controller.chapterStatusIndicatorImage = Wire.Add<Image>(card, "Status");
            return FrameLoop.AsPrefab(card);
        }

        [Scene(SceneListDemo)]
        public static void BuildSceneListDemo()
        {
            var root = Root("SceneListDemo");
            // The demo's loader object persists through the Single-mode loads it starts.
            Object.DontDestroyOnLoad(root);
            var demo = root.AddComponent<ExampleTest>();
            LoadingOverlay(demo);
            for (int i = 0; i < PhysicsChapters.Length; i++)
            {
                demo.sceneList.Add(new AssetReference(PhysicsChapters[i].scene));
                demo.buttonList.Add(Wire.Add<Button>(root, "SceneButton" + (i + 1)));
            }
            Wake(root);
        }
    }
}
