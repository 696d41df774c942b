using System.Collections.Generic;
using TexDrawLib;
using TMPro;
using UIInteractions;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Utilities.UI;

namespace Start
{
    /// <summary>What a chapter screen's scaffolding holds, for the caller to wire further and read.</summary>
    public sealed class ChapterScreen<T> where T : PhysSSCHSCChapterManager
    {
        public GameObject Root;
        public T Manager;
        public TextMeshProUGUI Title;
        public TextMeshProUGUI Definition;
        public GameObject DefinitionPanel;
        public UIInteractionController Interaction;
        public GameObject InfoPanel;
        public FormulaSelectorInfoController FormulaSelector;
        public TMP_Dropdown FormulaDropdown;
        public Camera Camera;
        public List<GameObject> Sections;
        public BottomTabController Tabs;
        public UIManagerSubSectionHandler SubSections;

        /// <summary>The chapter screen built under the root, read off its objects.</summary>
        public static ChapterScreen<T> Of(GameObject root)
        {
            Transform t = root.transform;
            T manager = root.GetComponent<T>();
            return new ChapterScreen<T>
            {
                Root = root, Manager = manager,
                Title = t.Find("ChapterTitle").GetComponent<TextMeshProUGUI>(),
                Definition = t.Find("DefinitionPanel/DefinitionText").GetComponent<TextMeshProUGUI>(),
                DefinitionPanel = t.Find("DefinitionPanel").gameObject,
                Interaction = root.GetComponent<UIInteractionController>(),
                InfoPanel = t.Find("UISection").gameObject,
                FormulaSelector = t.Find("FormulaSelector").GetComponent<FormulaSelectorInfoController>(),
                FormulaDropdown = t.Find("FormulaSelector/FormulaDropdown").GetComponent<TMP_Dropdown>(),
                Camera = t.Find("Main Camera").GetComponent<Camera>(),
                Sections = manager.contentSections,
                Tabs = root.GetComponentInChildren<BottomTabController>(true),
                SubSections = root.GetComponentInChildren<UIManagerSubSectionHandler>(true)
            };
        }

        /// <summary>The chapter screen of the loaded scene.</summary>
        public static ChapterScreen<T> Find() => Of(Object.FindAnyObjectByType<T>().gameObject);

        /// <summary>Clicks the bottom tab of the section at index.</summary>
        public void SelectSection(int index)
        {
            var buttons = (List<BottomPanelButton>)Wire.Get(Tabs, "m_ButtonList");
            buttons[index].GetComponent<Button>().onClick.Invoke();
        }
    }

    public static partial class Scenes
    {
        public const int ChapterFreeSections = 3;

        /// <summary>
        /// The sections that the chapter scenes leave free on their locked tab bar; the rest ask
        /// for the purchase. The start never changes it; a test may, to begin behind the lock.
        /// </summary>
        public static int FreeSections = ChapterFreeSections;

        static Scenes()
        {
            FrameLoop.Resetting += () => FreeSections = ChapterFreeSections;
        }

        /// <summary>
        /// Builds a chapter screen's common scaffolding under an inactive root: the manager T with
        /// its title, definition panel and one content section per name, the right-hand info panel
        /// with the prefab of each pooled control, the shared formula dropdown, the main camera and
        /// the chapter shell (locked bottom tabs, one per section name, and the sub-section list).
        /// The caller adds the section models, wires the rest, then calls Wake(screen.Root).
        /// </summary>
        public static ChapterScreen<T> Chapter<T>(string chapterName, List<string> sectionNames, List<SubSectionInfo> subSections = null)
            where T : PhysSSCHSCChapterManager
        {
            var root = Root(chapterName);
            var camera = Wire.Add<Camera>(root, "Main Camera");
            camera.tag = "MainCamera";

            var title = Wire.Add<TextMeshProUGUI>(root, "ChapterTitle");
            var definitionPanel = Wire.Child(root, "DefinitionPanel");
            definitionPanel.SetActive(false);
            var definition = Wire.Add<TextMeshProUGUI>(definitionPanel, "DefinitionText");

            var infoPanel = Wire.Child(root, "UISection");
            var interaction = root.AddComponent<UIInteractionController>();
            Wire.Set(interaction, "uiSection", infoPanel);
            Wire.Set(interaction, "uiSliderPrefab", SliderPrefab());
            Wire.Set(interaction, "uiTMPTextGUIPrefab", TextPrefab());
            Wire.Set(interaction, "uiButtonPrefab", ButtonPrefab());
            Wire.Set(interaction, "uiInputFieldPrefab", InputFieldPrefab());
            Wire.Set(interaction, "uiDropdownPrefab", DropdownPrefab());
            Wire.Set(interaction, "uiTogglerPrefab", TogglerPrefab());

            var formulaSelector = Wire.Add<FormulaSelectorInfoController>(root, "FormulaSelector");
            var formulaDropdown = Wire.Add<TMP_Dropdown>(formulaSelector.gameObject, "FormulaDropdown");
            formulaDropdown.captionText = formulaDropdown.gameObject.AddComponent<TextMeshProUGUI>();
            Wire.Set(formulaSelector, "formulaSelectionDropdown", formulaDropdown);

            var content = Wire.Child(root, "Content");
            var sections = new List<GameObject>();
            foreach (var name in sectionNames) sections.Add(Wire.Child(content, name));

            var manager = root.AddComponent<T>();
            manager.ChapterName = chapterName;
            manager.contentSections = sections;
            Wire.Set(manager, "chapterTitleTextField", title);
            Wire.Set(manager, "definitionTextField", definition);
            // The manager is added before the tabs, so it is listening when they set the first section.
            ChapterShell(root, sectionNames, subSections ?? new List<SubSectionInfo>(), FreeSections);
            return ChapterScreen<T>.Of(root);
        }

        /// <summary>Gives a section its formula options: one name and one list of steps each.</summary>
        public static Formula AddFormulas(GameObject section, string[] names, params string[][] steps)
        {
            var sets = new FormulaSets[steps.Length];
            for (int i = 0; i < steps.Length; i++) sets[i] = new FormulaSets { formula = steps[i] };
            var formula = section.AddComponent<Formula>();
            Wire.Set(formula, "formulaGroups", new DropdownFormulaGroup { selectionText = names, formulaSets = sets });
            return formula;
        }

        private static UISliders SliderPrefab()
        {
            var go = new GameObject("UISlider");
            var item = go.AddComponent<UISliders>();
            Wire.Set(item, "slider", Wire.Add<Slider>(go, "Slider"));
            Wire.Set(item, "labelText", Wire.Add<TextMeshProUGUI>(go, "Label"));
            Wire.Set(item, "valueText", Wire.Add<TextMeshProUGUI>(go, "Value"));
            FrameLoop.AsPrefab(go);
            return item;
        }

        private static UITMPTextGUIs TextPrefab()
        {
            var go = new GameObject("UITMPTextGUI");
            var item = go.AddComponent<UITMPTextGUIs>();
            Wire.Set(item, "texDrawText", go.AddComponent<TEXDraw>());
            FrameLoop.AsPrefab(go);
            return item;
        }

        private static UIButtons ButtonPrefab()
        {
            var go = new GameObject("UIButton");
            var item = go.AddComponent<UIButtons>();
            Wire.Set(item, "button", go.AddComponent<Button>());
            Wire.Set(item, "buttonText", Wire.Add<TextMeshProUGUI>(go, "Text"));
            FrameLoop.AsPrefab(go);
            return item;
        }

        private static UIInputFields InputFieldPrefab()
        {
            var go = new GameObject("UIInputField");
            var item = go.AddComponent<UIInputFields>();
            Wire.Set(item, "inputField", Wire.Add<TMP_InputField>(go, "InputField"));
            Wire.Set(item, "titleText", Wire.Add<TextMeshProUGUI>(go, "Title"));
            FrameLoop.AsPrefab(go);
            return item;
        }

        private static UIDropdowns DropdownPrefab()
        {
            var go = new GameObject("UIDropdown");
            var item = go.AddComponent<UIDropdowns>();
            Wire.Set(item, "dropdown", Wire.Add<TMP_Dropdown>(go, "Dropdown"));
            FrameLoop.AsPrefab(go);
            return item;
        }

        private static UITogglers TogglerPrefab()
        {
            var go = new GameObject("UIToggler");
            var item = go.AddComponent<UITogglers>();
            Wire.Set(item, "toggle", Wire.Add<Toggle>(go, "Toggle"));
            Wire.Set(item, "togglerText", Wire.Add<TextMeshProUGUI>(go, "Label"));
            FrameLoop.AsPrefab(go);
            return item;
        }
    }
}
