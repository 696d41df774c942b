/*
 * Base behaviour for a chapter screen. It shows one content section at a time as
 * BottomTabController reports indices, and keeps grow-only pools of sliders, text fields, buttons,
 * input fields, dropdowns and toggles parented under UIInteractionController's UI section. Derived
 * classes override OnSectionChanged and call the GetCurrentSection getters to take the first N
 * widgets of a pool, which hides the rest; ResetUiInfoSectionRight hides them all. The first three
 * text entries are reserved for formula display and handed to FormulaSelectorInfoController. If
 * Start cannot find UIInteractionController, no pools are built and no tab event is received.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UIInteractions;
using Utilities.UI;

public class PhysSSCHSCChapterManager : MonoBehaviour
{
    #region Fields

    public string ChapterName;
    [SerializeField] private TextMeshProUGUI chapterTitleTextField;
    [SerializeField] private TextMeshProUGUI definitionTextField;
    public List<GameObject> contentSections;
    /// <summary>
    /// The last index accepted by SetSectionContents; it stays 0 until a tab event arrives.
    /// </summary>
    private int currentContentIndex;

    #endregion

    #region UI

    [Header("UI Sections")] 
    protected UIInteractionController uIInteractionController;
    private FormulaSelectorInfoController formulaSelector;

    #endregion

    #region Pool/Active Lists

    // Sliders
    private readonly List<UISliders> currentActiveUISliders = new();
    /// <summary>
    /// Each pooled list only grows and owns its instances. The matching active list is rebuilt on
    /// every getter call and holds the first N of them.
    /// </summary>
    private readonly List<UISliders> pooledUISliders = new();

    // Text
    private readonly List<UITMPTextGUIs> currentActiveUITMPTextGUIs = new();
    private readonly List<UITMPTextGUIs> pooledUITMPTextGUIs = new();

    // Buttons
    private readonly List<UIButtons> currentActiveUIButtons = new();
    private readonly List<UIButtons> pooledUIButtons = new();

    // Input Fields
    private readonly List<UIInputFields> currentActiveUIInputFields = new();
    private readonly List<UIInputFields> pooledUIInputFields = new();

    // Dropdowns
    private readonly List<UIDropdowns> currentActiveUIDropdowns = new();
    private readonly List<UIDropdowns> pooledUIDropdowns = new();

    // Toggles
    private readonly List<UITogglers> currentActiveUITogglers = new();
    private readonly List<UITogglers> pooledUITogglers = new();

    /// <summary>
    /// The last definition shown, which SetDefinition compares against to choose between replacing
    /// the text and toggling the panel.
    /// </summary>
    private string currentDefinition = "";

    #endregion

    #region Unity & Init

    protected virtual void Start()
    {
        uIInteractionController = UIInteractionController.Instance;
        formulaSelector = FormulaSelectorInfoController.Instance;

        if (uIInteractionController == null)
        {
            Debug.LogError("UIInteractionController Instance not found.");
            // Returning here skips both the tab subscription and the pool creation.
            return;
        }

        chapterTitleTextField.text = ChapterName;
        BottomTabController.OnSectionSet += BottomTabController_OnSectionSet;
        InitializeSections();
    }

    private void OnDestroy()
    {
        BottomTabController.OnSectionSet -= BottomTabController_OnSectionSet;
    }

    private void InitializeSections()
    {
        // Every section stays hidden until a tab selects one.
        foreach (var section in contentSections)
            if (section != null) section.SetActive(false);

        // Each getter both fills and activates, so after these calls 5 of each widget and 6 text
        // fields are visible and the UI section is on. The text pool holds 9 entries (6 + 3
        // reserved).
        GetCurrentSectionUIDropdowns(5);
        GetCurrentSectionInfoUITextFields(6);
        GetCurrentSectionUISliders(5);
        GetCurrentSectionUIInputFields(5);
        GetCurrentSectionUIButtons(5);
        GetCurrentSectionUItogglers(5);
    }

    #endregion

    #region Bottom Tab And Section Content Logic

    private void BottomTabController_OnSectionSet(int index)
    {
        SetSectionContents(index);
    }

    protected void SetSectionContents(int index)
    {
        // An out-of-range index is logged and leaves the visible section unchanged.
        if (index < 0 || index >= contentSections.Count)
        {
            Debug.LogError("Section index out of range.");
            return;
        }


        // Exactly the chosen section ends active, and null entries are skipped.
        for (int i = 0; i < contentSections.Count; i++)
        {
            if (contentSections[i] != null)
                contentSections[i].SetActive(i == index);
        }

        currentContentIndex = index;
        // The hook runs after the index is stored, so overrides can read CurrentSectionIndex.
        OnSectionChanged(index);
    }

    protected virtual void OnSectionChanged(int sectionIndex)
    {
        // Optional: override in derived class
        
        
    }

    #endregion

    #region Utilities

    protected int CurrentSectionIndex()
    {
        return currentContentIndex;
    }

    protected void SetDefinition(string definition)
    {
        // A null or empty definition hides the panel, which is the text field's parent.
        if (string.IsNullOrEmpty(definition))
        {
            definitionTextField.transform.parent.gameObject.SetActive(false);
            return;
        }

        // New text turns the parent off and then on, so its enable callbacks run again and the
        // panel ends visible.
        if (currentDefinition != definition)
        {
            definitionTextField.text = definition;
            currentDefinition = definition;
            definitionTextField.transform.parent.gameObject.SetActive(false);
            definitionTextField.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            // Repeating the same definition flips visibility: a second call hides the panel and a
            // third shows it again.
            definitionTextField.transform.parent.gameObject.SetActive(!definitionTextField.transform.parent.gameObject
                .activeSelf);
        }
    }

    #region Pool/Helpers

    /// <summary>
    /// Ensures the pool has at least <c>required</c> elements using the given prefab getter.
    /// Instantiates additional elements as children of the UI panel if needed.
    /// Does nothing if <c>required</c> is 0.
    /// </summary>
    private void EnsurePoolSize<T>(List<T> pool, int required, Func<T> prefabGetter) where T : Component
    {
        // Until Start has found the controller, pools never grow.
        if (uIInteractionController == null) return;

        // Negative counts are treated as zero.
        required = Mathf.Max(0, required);
        if (required == 0) return;

        if (pool.Count >= required) return;

        // The getter is called once per growth. For example, a pool of 2 with 5 required adds
        // clones named prefab_Pooled_2, _3 and _4.
        var prefab = prefabGetter();
        if (prefab == null)
        {
            Debug.LogError($"Prefab not found for {typeof(T)}");
            return;
        }

        while (pool.Count < required)
        {
            // Clones are parented under the UI section and start inactive.
            var pooledItem = Instantiate(prefab, uIInteractionController.GetUISection().transform);
            pooledItem.name = $"{prefab.name}_Pooled_{pool.Count}";
            pooledItem.gameObject.SetActive(false);
            pool.Add(pooledItem);
        }
    }

    private List<T> ActivateRequested<T>(
        List<T> pool,
        List<T> activeList,
        int requested,
        Action<T> onActivate = null,
        Action<T> onDeactivate = null
    ) where T : Component
    {
        // The returned list is the same instance that the next call clears, so callers holding it
        // see it change.
        activeList.Clear();

        for (int i = 0; i < pool.Count; i++)
        {
            // Index i is shown when i < requested. A request larger than the pool shows only what
            // exists: 7 requested with 5 pooled shows 5.
            bool shouldActivate = i < requested;
            pool[i].gameObject.SetActive(shouldActivate);

            if (shouldActivate)
            {
                onActivate?.Invoke(pool[i]);
                activeList.Add(pool[i]);
            }
            else
            {
                onDeactivate?.Invoke(pool[i]);
            }
        }

        // The panel is only switched on here; a request for 0 leaves it as it was.
        if (activeList.Count > 0)
            uIInteractionController?.SetUISectionActiveStatus(true);
        return activeList;
    }

    #endregion

    #region Getters

    protected List<UISliders> GetCurrentSectionUISliders(int count)
    {
        EnsurePoolSize(pooledUISliders, count, () => uIInteractionController.GetUISlider());
        return ActivateRequested(pooledUISliders, currentActiveUISliders, count,
            s =>
            {
                // Each shown slider loses its listeners, becomes interactable and is reset to a
                // 0–1 range.
                s.GetSlider().onValueChanged.RemoveAllListeners();
                s.GetSlider().interactable = true;
                s.SetSliderMinMaxValueNumType(0f, 1f, false);
            }
        );
    }

    protected List<UITMPTextGUIs> GetCurrentSectionInfoUITextFields(int count)
    {
        // The first three text entries are reserved for formula rendering.
        int texDrawCount = 3;

        // The pool is sized to count plus the reserved entries, so a count of 6 needs 9.
        EnsurePoolSize(pooledUITMPTextGUIs, count + texDrawCount, () => uIInteractionController.GetUITMPTextGUI());

        #region Formula Effect Optimization

        // Register formula fields in FormulaSelectorInfoController
        if (formulaSelector != null && pooledUITMPTextGUIs.Count >= texDrawCount)
        {
            // The three reserved entries are hidden and registered again on every call.
            List<TexDrawLib.TEXDraw> texDraws = new();
            for (int i = 0; i < texDrawCount; i++)
            {
                texDraws.Add(pooledUITMPTextGUIs[i].GetTexDrawText());
                pooledUITMPTextGUIs[i].gameObject.SetActive(false);
            }

            formulaSelector.RegisterFormulaFields(texDraws);
        }

        // The rest are for normal UI
        var normalPool = pooledUITMPTextGUIs.GetRange(texDrawCount, pooledUITMPTextGUIs.Count - texDrawCount);
        // GetRange copies the list but not the components, so activation reaches the pooled items.
        // With count 4 and 9 pooled, entries 3–6 are shown and 7–8 are hidden.
        return ActivateRequested(normalPool, currentActiveUITMPTextGUIs, count);

        #endregion
    }

    protected List<UIButtons> GetCurrentSectionUIButtons(int count)
    {
        EnsurePoolSize(pooledUIButtons, count, () => uIInteractionController.GetUIButton());
        // Buttons lose listeners both when shown and when hidden, so callers add fresh handlers
        // after each call.
        return ActivateRequested(pooledUIButtons, currentActiveUIButtons, count,
            onActivate: b => b.GetButton().onClick.RemoveAllListeners(),
            onDeactivate: b => b.GetButton().onClick.RemoveAllListeners()
        );
    }

    protected List<UIInputFields> GetCurrentSectionUIInputFields(int count)
    {
        EnsurePoolSize(pooledUIInputFields, count, () => uIInteractionController.GetUIInputField());
        // Input fields have no reset hook, so whatever state they had carries over.
        return ActivateRequested(pooledUIInputFields, currentActiveUIInputFields, count);
    }

    protected List<UIDropdowns> GetCurrentSectionUIDropdowns(int count)
    {
        EnsurePoolSize(pooledUIDropdowns, count, () => uIInteractionController.GetUIDropdown());
        return ActivateRequested(pooledUIDropdowns, currentActiveUIDropdowns, count,
            onActivate: d => d.GetTMP_Dropdown().onValueChanged.RemoveAllListeners(),
            onDeactivate: d => d.GetTMP_Dropdown().onValueChanged.RemoveAllListeners()
        );
    }

    protected List<UITogglers> GetCurrentSectionUItogglers(int count)
    {
        EnsurePoolSize(pooledUITogglers, count, () => uIInteractionController.GetUIToggler());
        return ActivateRequested(pooledUITogglers, currentActiveUITogglers, count,
            onActivate: t => t.GetToggler().onValueChanged.RemoveAllListeners(),
            onDeactivate: t => t.GetToggler().onValueChanged.RemoveAllListeners()
        );
    }

    #endregion

    #region UI Reset and Pooling

    /// <summary>
    /// Deactivates all UI elements and clears their active lists.
    /// Does NOT destroy the elements, allowing them to be reused in the pool.
    /// </summary>
    protected void ResetUiInfoSectionRight()
    {
        // Deactivate all pooled UI elements
        foreach (var uiList in new IList[]
                     {
                         pooledUIButtons, pooledUISliders, pooledUITMPTextGUIs,
                         pooledUIInputFields, pooledUIDropdowns, pooledUITogglers
                     })
        {
            // Hides every pooled element, including the three reserved formula text entries.
            foreach (var ui in uiList)
                ((Component)ui).gameObject.SetActive(false);
        }

        // Clear active lists
        currentActiveUIButtons.Clear();
        currentActiveUISliders.Clear();
        currentActiveUITMPTextGUIs.Clear();
        currentActiveUIInputFields.Clear();
        currentActiveUIDropdowns.Clear();
        currentActiveUITogglers.Clear();

        // A scene without a formula selector has no steps to clear.
        if (formulaSelector != null)
            formulaSelector.SetFormulaSteps(null);

        // Deactivate the UI section panel
        uIInteractionController?.SetUISectionActiveStatus(false);
    }

    #endregion

    #region Slider Utility

    protected float GetSliderValue(UISliders slider)
    {
        return slider.GetSliderValue();
    }

    #endregion

    protected void SetSubSectionPanel(GameObject subPanel = null)
    {
        if (subPanel == null)
        {
            Debug.LogError("Sub panel reference missing.");
            return;
        }

       
        // Only activates the given panel; other sub panels are left untouched.
        subPanel.SetActive(true);
    }

    protected void SetCameraPerspective(bool isOrthographic)
    {
        Camera.main.orthographic = isOrthographic;
    }

    #endregion

  
}
