/*
 * Drives a shared formula dropdown for one scene section. When enabled, it finds the
 * FormulaSelectorInfoController singleton and its dropdown, fills the dropdown with the
 * inspector-authored formula groups and applies the first entry. Picking an entry sends three
 * formula slots to the selector. It then raises the static OnFormulaChanged and
 * OnFormulaIndexChanged events and calls the HandleFormulaChanged hook for subclasses. Disabling
 * detaches the listener, clears the steps and hides the dropdown, so the dropdown is free for
 * another picker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utilities.UI;

namespace MathMetics.UI
{
    public abstract class Formula<TEnum> : MonoBehaviour where TEnum : struct, Enum
    {
        protected FormulaSelectorInfoController formulaSelector;
        [Header("Represents current section's/subsection's math formulas")] [SerializeField]
        private DropdownFormulaGroup<TEnum> formulaGroups;

        private TMPro.TMP_Dropdown formulaSelectionDropdown;

        /// <summary>
        /// Parallel to the dropdown's options: entry i is the group behind option i, so the
        /// dropdown index maps straight to a formula. Null groups are kept so the indexes stay
        /// aligned.
        /// </summary>
        private readonly List<FormulaDropdownOption<TEnum>> flatFormulaLookup = new();

        /// <summary>
        /// Static members of a generic class exist once per TEnum type, so this delegate is shared
        /// by every picker and listener using the same enum.
        /// </summary>
        public static Action<TEnum> OnFormulaChanged;

        // Child will subscribe to this to know which index of equation group it is
        public static Action<int> OnFormulaIndexChanged;
        [Space]
        [Header("Child Variables")]
        [Tooltip("It is only used to separate the variables in the inspector for better readability. It has no purpose in the code.")]
        [SerializeField] private bool _;

        /// <summary>
        /// Set on enable and cleared after a reset, so OnDisable tears the dropdown down at most
        /// once per enable cycle.
        /// </summary>
        private bool _isInitialized;

        private void OnEnable()
        {
            _isInitialized = true;
            Initialize();
        }

        private void OnDisable()
        {
            if (_isInitialized)
            {
                ResetMathFormulas();
                _isInitialized = false;
            }
        }

        private void Initialize()
        {
            // The singleton and its dropdown are looked up only on first use; later enables reuse
            // the cached references.
            if (!formulaSelector)
            {
                formulaSelector = FormulaSelectorInfoController.Instance;
                if (!formulaSelector)
                {
                    Debug.LogWarning("FormulaSelectorInfoController.Instance not found.");
                    return;
                }

                if (!formulaSelectionDropdown)
                {
                    formulaSelectionDropdown = formulaSelector.GetFormulaSelectionDropdown();
                }
            }

            if (!formulaSelectionDropdown)
            {
                Debug.LogWarning("Formula selection dropdown not found.");
                return;
            }

            SetFormulaSelectionDropdown();
            // Leaves the shared dropdown showing the first entry, matching the formula that
            // OnFormulaSelected(0) has just applied.
            formulaSelectionDropdown.value = 0;
        }

        private void SetFormulaSelectionDropdown()
        {
            // Clear current dropdown state before rebuilding dynamic options.
            formulaSelectionDropdown.options.Clear();
            // Removing before the later AddListener keeps a re-enable from registering
            // OnFormulaSelected twice on the same dropdown.
            formulaSelectionDropdown.onValueChanged.RemoveListener(OnFormulaSelected);
            flatFormulaLookup.Clear();

            if (formulaGroups == null || formulaGroups.options == null || formulaGroups.options.Length == 0)
            {
                formulaSelectionDropdown.gameObject.SetActive(false);
                Debug.Log("No Formula Found");
                ResetMathFormulas();
                // Cleared so that OnDisable does not reset the dropdown a second time.
                _isInitialized = false;
                return;
            }

            // Build a flat dropdown list from inspector authored formula groups.
            for (var i = 0; i < formulaGroups.options.Length; i++)
            {
                var option = formulaGroups.options[i];
                // A null group still gets a placeholder label such as "Formula 2"; selecting it
                // later clears the steps.
                var label = option != null ? option.selectionText : $"Formula {i}";

                formulaSelectionDropdown.options.Add(new TMPro.TMP_Dropdown.OptionData(label));
                flatFormulaLookup.Add(option);
            }

            formulaSelectionDropdown.gameObject.SetActive(true);
            formulaSelectionDropdown.RefreshShownValue();
            formulaSelectionDropdown.onValueChanged.AddListener(OnFormulaSelected);

            // Apply the first formula by default.
            OnFormulaSelected(0);
        }

        private void ResetMathFormulas()
        {
            if (!formulaSelectionDropdown || !formulaSelector) return;

            // The dropdown is shared, so a disabled picker stops listening to it.
            formulaSelectionDropdown.onValueChanged.RemoveListener(OnFormulaSelected);
            formulaSelector.SetFormulaSteps(null);
            formulaSelectionDropdown.gameObject.SetActive(false);
        }

        protected void OnFormulaSelected(int selectedIndex)
        {
            // Ignores indexes outside the lookup, such as -1 or a value left over from a longer
            // list.
            if (selectedIndex < 0 || selectedIndex >= flatFormulaLookup.Count)
            {
                return;
            }

            var selectedFormula = flatFormulaLookup[selectedIndex];
            if (selectedFormula == null || selectedFormula.FormulaSets == null || selectedFormula.FormulaSets == null)
            {
                formulaSelector.SetFormulaSteps(null);
                return;
            }

            var steps = new List<string>();
            // Example: a formula with one string yields [s0, null, null], and one with five
            // strings keeps only the first three.
            for (var i = 0; i < 3; i++)
            {
                // Pass only three slots to formula info controller. Missing values are null.
                if (i < selectedFormula.FormulaSets.Length)
                {
                    steps.Add(selectedFormula.FormulaSets[i]);
                }
                else
                {
                    steps.Add(null);
                }
            }

            formulaSelector.SetFormulaSteps(steps);

            // Notify child equation classes about the selected formula/index.
            var formulaId = selectedFormula.formulaId;
            OnFormulaChanged?.Invoke(formulaId);
            OnFormulaIndexChanged?.Invoke(selectedIndex);

            // Runs after the static events, so a subclass sees the selector already updated.
            HandleFormulaChanged(formulaId);
        }

        /// <summary>
        /// Empty by default; subclasses override it to react to a pick without subscribing to the
        /// static events.
        /// </summary>
        protected virtual void HandleFormulaChanged(TEnum formulaId)
        {
        }
    }
}
