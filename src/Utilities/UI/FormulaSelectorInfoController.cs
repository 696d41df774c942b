/*
 * Serializable groups pair dropdown option texts with formula sets for the inspector. The
 * controller is a static access point to a dropdown and an ordered list of TEXDraw fields.
 * SetFormulaSteps puts step i into field i and hides every field whose text is blank.
 * RegisterFormulaFields replaces that list at runtime.
 */
using System.Collections.Generic;
using TexDrawLib;
using TMPro;
using UnityEngine;

namespace Utilities.UI
{
    [System.Serializable]
    public class DropdownFormulaGroup
    {
        /// <summary>
        /// Custom groups of formula paired with dropdown selector.
        /// This can be use to setup formula only to it specific dropdown selection.
        /// </summary>
        
        [Space]
        [TextArea]
        [Header("Dropdown Selection Text")]
        public string[] selectionText;

        [Space]
        [Tooltip("Represents formula sets for each selected option")]
        [Header("Formula Sets")]
        public FormulaSets[] formulaSets;
    }

    [System.Serializable]
    public class FormulaSets
    {
        [Header("Formulas")]
        [Tooltip("All the formula from main to breakdown for each set")]
        [TextArea]
        public string[] formula;
    }
    public class FormulaSelectorInfoController : MonoBehaviour
    {
        public static FormulaSelectorInfoController Instance { get; private set; }
        
        [SerializeField] private TMP_Dropdown formulaSelectionDropdown;

        [SerializeField] private List<TEXDraw> formulaTextSteps = new List<TEXDraw>();

        private void Awake()
        {
            // The first instance to wake becomes Instance, and later ones are never exposed.
            // Nothing here clears it again.
            if (Instance == null)
            {
                Instance = this;
            }
        }

        public TMP_Dropdown GetFormulaSelectionDropdown()
        {
            return formulaSelectionDropdown;
        }
        public void RegisterFormulaFields(IEnumerable<TEXDraw> fields)
        {
            formulaTextSteps.Clear();
            // Unity's bool conversion drops both null entries and destroyed objects, so the list
            // holds only live fields in the order they were given.
            foreach (var f in fields) if (f) formulaTextSteps.Add(f);
        }
        
        public void SetFormulaSteps(IReadOnlyList<string> steps)
        {
            for (int i = 0; i < formulaTextSteps.Count; i++)
            {
                // Fields beyond the step count get null and are hidden, and steps beyond the field
                // count are ignored. With 3 fields and 2 steps the third field is hidden; with
                // null steps all fields are hidden.
                string txt = steps != null && i < steps.Count ? steps[i] : null;
                Apply(formulaTextSteps[i], txt);
            }
        }

        private static void Apply(TEXDraw target, string txt)
        {
            if (!target) return;
            bool hasText = !string.IsNullOrWhiteSpace(txt);
            target.gameObject.SetActive(hasText);   // hides empties without touching template
            // A hidden field is left with an empty string, not its old formula.
            target.text = hasText ? txt : "";
        }
    }
}
