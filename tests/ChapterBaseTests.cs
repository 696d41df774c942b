/*
 * Exercises the chapter manager base through a subclass that only forwards its protected calls. It
 * checks the title, section visibility, the pooled sliders, texts and buttons, the definition
 * panel, the panel reset, the camera projection and the formula dropdown. Each test builds its own
 * screen through Screen, which trims the sections, gives the second section two formulas, wakes
 * the root and runs a few frames before anything is read. Queries walk the live hierarchy under
 * the info panel, so counts include inactive pooled objects unless Active filters them.
 */
using System.Collections.Generic;
using System.Linq;
using Start;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>A chapter screen that only reaches the base's protected API.</summary>
    public class ProbeChapter : PhysSSCHSCChapterManager
    {
        public List<UISliders> Sliders(int n) => GetCurrentSectionUISliders(n);
        public List<UITMPTextGUIs> Texts(int n) => GetCurrentSectionInfoUITextFields(n);
        public List<UIButtons> Buttons(int n) => GetCurrentSectionUIButtons(n);
        public void Define(string text) => SetDefinition(text);
        public void ResetPanel() => ResetUiInfoSectionRight();
        public void Perspective(bool orthographic) => SetCameraPerspective(orthographic);
    }

    public class ChapterBaseTests : EngineTest
    {
        /// <summary>
        /// Drops the last 3 - contentSections entries from the manager's list, so Screen(2) keeps
        /// two sections and Screen(3) removes nothing; a value above 3 or below 0 makes RemoveRange
        /// throw. The second formula gets one real step plus an empty and a null one, which the
        /// dropdown test uses to show that blank steps leave their slots hidden.
        /// </summary>
        private static ChapterScreen<ProbeChapter> Screen(int contentSections = 3)
        {
            var screen = Scenes.Chapter<ProbeChapter>("Current Electricity", new List<string> { "Ohm", "Power", "Series" });
            screen.Manager.contentSections.RemoveRange(contentSections, 3 - contentSections);
            Scenes.AddFormulas(screen.Sections[1], new[] { "P = VI", "P = I^2R" },
                new[] { "P = VI", "P = 12 \\times 2", "P = 24\\,W" },
                new[] { "P = I^2R", "", null });
            Scenes.Wake(screen.Root);
            Frames(0.05f);
            return screen;
        }

        /// <summary>
        /// The includeInactive search also finds controls under inactive parents, and activeSelf
        /// ignores the parents' state, so a control counts as shown whenever its own flag is on.
        /// </summary>
        private static string[] Active<T>(ChapterScreen<ProbeChapter> s) where T : Component =>
            s.InfoPanel.GetComponentsInChildren<T>(true).Where(c => c.gameObject.activeSelf).Select(c => c.name).ToArray();

        [Fact]
        public void AtStartTheTitleShowsTheChapterSectionsAreHiddenAndThePoolsAreFilled()
        {
            var s = Screen();
            Assert.Equal("Current Electricity", s.Title.text);
            // The base hides every section, then the tabs set the first one.
            Assert.Equal(new[] { true, false, false }, s.Sections.Select(x => x.activeSelf));
            Assert.True(s.InfoPanel.activeSelf);
            Assert.Equal(5, s.InfoPanel.GetComponentsInChildren<UISliders>(true).Length);
            Assert.Equal(9, s.InfoPanel.GetComponentsInChildren<UITMPTextGUIs>(true).Length);
            // Nine text fields are pooled but only six are active at start; the first slider's
            // name carries the _Pooled_ pattern that the reset test matches.
            Assert.Equal(6, Active<UITMPTextGUIs>(s).Length);
            Assert.Equal("UISlider_Pooled_0", s.InfoPanel.GetComponentsInChildren<UISliders>(true)[0].name);
        }

        [Fact]
        public void TheBottomTabShowsOneSectionAloneAndAnIndexOutOfRangeChangesNothing()
        {
            // With two sections, index 2 is one past the end, so the manager logs and keeps the
            // earlier selection.
            var s = Screen(2);
            s.SelectSection(1);
            Assert.Equal(new[] { false, true }, s.Sections.Select(x => x.activeSelf));
            s.SelectSection(2);
            Assert.True(Logged("Section index out of range."));
            Assert.Equal(new[] { false, true }, s.Sections.Select(x => x.activeSelf));
        }

        [Fact]
        public void AskingForControlsLeavesTheFirstActiveClearedOfOldHandlersAndShowsThePanel()
        {
            var s = Screen();
            // Resetting first lets the test see that a later request shows the panel again.
            // Handlers and a 2..10 range are put on controls from two-item requests; the next
            // one-slider request must hand back a first slider at max and value 1 with none of
            // those listeners, so the invoke and value change below count nothing.
            s.Manager.ResetPanel();
            Assert.False(s.InfoPanel.activeSelf);
            int clicks = 0, moves = 0;
            s.Manager.Buttons(2)[0].GetButton().onClick.AddListener(() => clicks++);
            s.Manager.Sliders(2)[0].SetSliderMinMaxValueNumType(2f, 10f);
            s.Manager.Sliders(2)[0].GetSlider().onValueChanged.AddListener(v => moves++);
            var slider = s.Manager.Sliders(1)[0];
            Assert.Equal(new[] { "UISlider_Pooled_0" }, Active<UISliders>(s));
            Assert.Equal(1f, slider.GetSlider().maxValue);
            Assert.Equal(1f, slider.GetSliderValue());
            Assert.True(s.InfoPanel.activeSelf);

            s.Manager.Buttons(1)[0].GetButton().onClick.Invoke();
            slider.GetSlider().value = 0.5f;
            Assert.Equal(0, clicks);
            Assert.Equal(0, moves);
            // A request for seven buttons returns seven, and each of them is active.
            Assert.Equal(7, s.Manager.Buttons(7).Count);
            Assert.Equal(7, Active<UIButtons>(s).Length);
        }

        [Fact]
        public void SetDefinitionShowsANewTextTogglesTheSameAndHidesOnAnEmptyOne()
        {
            var s = Screen();
            s.Manager.Define("Resistance opposes current.");
            Assert.Equal("Resistance opposes current.", s.Definition.text);
            Assert.True(s.DefinitionPanel.activeSelf);
            // Giving the text already shown flips the panel's visibility instead of rewriting it;
            // an empty string hides the panel but leaves the last text in place.
            s.Manager.Define("Resistance opposes current.");
            Assert.False(s.DefinitionPanel.activeSelf);
            s.Manager.Define("Resistance opposes current.");
            Assert.True(s.DefinitionPanel.activeSelf);
            s.Manager.Define("");
            Assert.False(s.DefinitionPanel.activeSelf);
            Assert.Equal("Resistance opposes current.", s.Definition.text);
        }

        [Fact]
        public void ResetHidesEveryPooledControlTheFormulaSlotsAndThePanel()
        {
            var s = Screen();
            s.SelectSection(1);
            Frames(0.05f);
            s.Manager.ResetPanel();
            Assert.False(s.InfoPanel.activeSelf);
            Assert.DoesNotContain(Active<Component>(s), n => n.Contains("_Pooled_"));

            // As in a scene without a formula selector: the panel is still hidden.
            Wire.Set(s.Manager, "formulaSelector", null);
            // A slider request shows the panel again, so this second reset must hide it with the
            // selector field cleared.
            s.Manager.Sliders(1);
            s.Manager.ResetPanel();
            Assert.False(s.InfoPanel.activeSelf);
        }

        [Fact]
        public void TheCameraPerspectiveIsSetOnTheMainCamera()
        {
            var s = Screen();
            s.Manager.Perspective(true);
            Assert.True(s.Camera.orthographic);
        }

        [Fact]
        public void TheFormulaDropdownHoldsTheSectionsFormulasAndShowsTheChosenSteps()
        {
            var s = Screen();
            int changed = -1;
            // The static hook is set before the section change so it catches the chosen index; the
            // first three pooled text fields act as the formula step slots.
            Formula.OnFormulaChanged = i => changed = i;
            s.SelectSection(1);
            Frames(0.05f);
            var slots = s.InfoPanel.GetComponentsInChildren<UITMPTextGUIs>(true).Take(3).Select(t => t.GetTexDrawText()).ToArray();
            Assert.True(s.FormulaDropdown.gameObject.activeSelf);
            Assert.Equal(new[] { "P = VI", "P = I^2R" }, s.FormulaDropdown.options.Select(o => o.text));
            Assert.Equal(new[] { "P = VI", "P = 12 \\times 2", "P = 24\\,W" }, slots.Select(t => t.text));
            Assert.All(slots, t => Assert.True(t.gameObject.activeSelf));

            // Index 1 is reported through the hook and puts P = I^2R in the first slot, while its
            // empty and null steps leave the other two slots hidden.
            s.FormulaDropdown.value = 1;
            Assert.Equal(1, changed);
            Assert.Equal("P = I^2R", slots[0].text);
            Assert.Equal(new[] { true, false, false }, slots.Select(t => t.gameObject.activeSelf));

            s.SelectSection(0);
            Assert.False(s.FormulaDropdown.gameObject.activeSelf);
            Assert.All(slots, t => Assert.False(t.gameObject.activeSelf));

            // A section shown for the first time starts at its first formula, whatever the last one chose.
            Scenes.AddFormulas(s.Sections[2], new[] { "R = V/I", "V = IR" }, new[] { "R = V/I" }, new[] { "V = IR" });
            s.SelectSection(2);
            Frames(0.05f);
            Assert.Equal("R = V/I", s.FormulaDropdown.captionText.text);
            Assert.Equal("R = V/I", slots[0].text);
        }

        [Fact]
        public void AnOptionWithoutStepsHidesTheSlotsAndASectionWithoutOptionsHidesTheDropdown()
        {
            // Built without Screen so all three sections stay and the third gets an empty formula
            // list.
            var screen = Scenes.Chapter<ProbeChapter>("Current Electricity", new List<string> { "Ohm", "Power", "Empty" });
            Scenes.AddFormulas(screen.Sections[1], new[] { "P = VI", "W = Pt" }, new[] { "P = VI" });
            Scenes.AddFormulas(screen.Sections[2], new string[0]);
            Scenes.Wake(screen.Root);
            Frames(0.05f);
            int changed = -1;
            Formula.OnFormulaChanged = i => changed = i;
            screen.SelectSection(1);
            Frames(0.05f);
            var slot = screen.InfoPanel.GetComponentsInChildren<UITMPTextGUIs>(true)[0].GetTexDrawText();
            Assert.True(slot.gameObject.activeSelf);

            // The second option has no steps, so the hook reports index 0 rather than the chosen
            // 1, and the only slot hides.
            screen.FormulaDropdown.value = 1;
            Assert.Equal(0, changed);
            Assert.False(slot.gameObject.activeSelf);

            // An empty formula list logs its message and hides the dropdown.
            screen.SelectSection(2);
            Frames(0.05f);
            Assert.True(Logged("No Formula Found"));
            Assert.False(screen.FormulaDropdown.gameObject.activeSelf);
        }
    }
}
