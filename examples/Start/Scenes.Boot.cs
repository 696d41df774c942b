/*
 * Builds the boot and loading scenes from code. The boot root carries the boot router and the
 * always-awake screen, and the shared audio manager is made after it wakes. The loading canvas
 * wires a bar, a status text and a quote selector into a LoadingManager aimed at the menu scene.
 * Each builder sets its root's components before Wake(root).
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    public static partial class Scenes
    {
        public const string Boot = "BootScene";
        public const string Loading = "LoadingScene";
        public const string Menu = "MenuScene";

        [Scene(Boot)]
        public static void BuildBoot()
        {
            var root = Root("Boot");
            root.AddComponent<BootRouter>();
            root.AddComponent<AlwaysAwakeScreen>();
            Wake(root);
            // Made once, here, and kept across scenes.
            Audio();
        }

        [Scene(Loading)]
        public static void BuildLoading()
        {
            var root = Root("LoadingCanvas");
            var screen = Wire.Child(root, "LoadingScreen");
            var bar = Wire.Add<Slider>(screen, "LoadingBar");
            var text = Wire.Add<TextMeshProUGUI>(screen, "LoadingText");
            var quote = Wire.Add<TextMeshProUGUI>(screen, "Quote");
            var quotes = Wire.Add<LoadingQuoteSelector>(screen, "QuoteSelector");
            // The selector gets the Quote text as its output and, next, three quote lines to
            // choose from.
            Wire.Set(quotes, "quoteText", quote);
            Wire.Set(quotes, "quotes", new[]
            {
                "An object at rest stays at rest unless a force acts on it.",
                "Energy is neither created nor destroyed; it changes form.",
                "For every action there is an equal and opposite reaction."
            });
            // The manager sits on the canvas root, not on LoadingScreen, and holds the screen
            // object as one of its references.
            var manager = root.AddComponent<LoadingManager>();
            Wire.Set(manager, "loadingBar", bar);
            Wire.Set(manager, "loadingScreen", screen);
            Wire.Set(manager, "loadingText", text);
            // The target is given as the Menu scene name string, the same constant that names that
            // scene here.
            Wire.Set(manager, "sceneName", Menu);
            Wake(root);
        }
    }
}
