/*
 * Fills the shared formula dropdown from this component's formulaGroups each time it becomes
 * active, and sends the chosen entry's formula lines to the FormulaSelectorInfoController
 * singleton. Start fetches the singleton and its dropdown. OnEnable rebuilds the dropdown on later
 * activations and returns early before Start, while the caches are still null. OnDisable clears
 * the steps and hides the dropdown. Selecting an entry always sends three step strings padded with
 * nulls, then raises the static OnFormulaChanged with the index.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class Formula : MonoBehaviour
{
    protected Utilities.UI.FormulaSelectorInfoController formulaSelector;

    [Header("Represents current section's/ subusections math formulas")]
    [SerializeField] private Utilities.UI.DropdownFormulaGroup formulaGroups;

    // cache
    private TMP_Dropdown formulaSelectionDropdown;
    /// <summary>
    /// Indexed in step with the dropdown options; holds null where a selection text has no formula
    /// set.
    /// </summary>
    private List<Utilities.UI.FormulaSets> flatFormulaLookup = new List<Utilities.UI.FormulaSets>();

    public static Action<int> OnFormulaChanged;

    [Space]
    [Header("Child Variables")]
    [SerializeField] private bool _;

    void Start()
    {
        formulaSelector = Utilities.UI.FormulaSelectorInfoController.Instance;
        formulaSelectionDropdown = formulaSelector.GetFormulaSelectionDropdown();

        SetFormulaSelectionDropdown();
        // The shared dropdown may still hold another section's choice.
        formulaSelectionDropdown.value = 0;
    }

    void OnEnable()
    {
        if (formulaSelector == null || formulaSelectionDropdown == null)
            return;

        SetFormulaSelectionDropdown();
        // Setting the value to 0 raises onValueChanged only if it was not already 0, which is why
        // SetFormulaSelectionDropdown also calls OnFormulaSelected(0) directly.
        formulaSelectionDropdown.value = 0;
    }

    private void OnDisable()
    {
        ResetMathFormulas();
    }

    private void SetFormulaSelectionDropdown()
    {
        formulaSelectionDropdown.options.Clear();
        // Clearing listeners stops repeated enables from stacking OnFormulaSelected; because the
        // dropdown is shared, it also removes any other component's listeners.
        formulaSelectionDropdown.onValueChanged.RemoveAllListeners();

        flatFormulaLookup.Clear();

        var formulaGroup = formulaGroups;

        for (int i = 0; i < formulaGroup.selectionText.Length; i++)
        {
            formulaSelectionDropdown.options.Add(new TMP_Dropdown.OptionData(formulaGroup.selectionText[i]));

            // Example: with 3 selection texts and 2 formula sets, the third option maps to null,
            // and choosing it clears the steps.
            if (formulaGroup.formulaSets != null && i < formulaGroup.formulaSets.Length)
                flatFormulaLookup.Add(formulaGroup.formulaSets[i]);
            else
                flatFormulaLookup.Add(null);
        }

        if (formulaGroups.selectionText.Length > 0)
        {
            formulaSelectionDropdown.gameObject.SetActive(true);
            formulaSelectionDropdown.RefreshShownValue();

            formulaSelectionDropdown.onValueChanged.AddListener(OnFormulaSelected);

            // Shows the first formula right away, without waiting for a value change.
            OnFormulaSelected(0);
        }
        else
        {
            formulaSelectionDropdown.gameObject.SetActive(false);
            Debug.Log("No Formula Found");
            ResetMathFormulas();
        }
    }

    private void ResetMathFormulas()
    {
        if (formulaSelectionDropdown == null || formulaSelector == null)
            return;

        formulaSelector.SetFormulaSteps(null);
        formulaSelectionDropdown.gameObject.SetActive(false);
    }

    protected void OnFormulaSelected(int selectedIndex)
    {
        // Out-of-range indexes are ignored and leave the current steps unchanged.
        if (selectedIndex < 0 || selectedIndex >= flatFormulaLookup.Count)
            return;

        var selectedSet = flatFormulaLookup[selectedIndex];
        if (selectedSet == null || selectedSet.formula == null)
        {
            // A missing set clears the displayed steps and does not raise OnFormulaChanged.
            formulaSelector.SetFormulaSteps(null);
            return;
        }

        var steps = new List<string>();
        // Example: a formula with 1 line yields [line, null, null]; with 4 lines, the fourth is
        // dropped.
        for (int i = 0; i < 3; i++)
        {
            if (i < selectedSet.formula.Length)
                steps.Add(selectedSet.formula[i]);
            else
                steps.Add(null);
        }

        formulaSelector.SetFormulaSteps(steps);
        OnFormulaChanged?.Invoke(selectedIndex);
    }
}
