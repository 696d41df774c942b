/*
 * Builds one bottom tab button per section name, tracks the current one, and reports each chosen
 * index through the static OnSectionSet event and to the PDF page setup. Awake subscribes to the
 * chapter manager and creates the buttons; Start and every PdfSetupComplete reset to section 0.
 * Clicking a different button hides the book UI and shows all unlocked buttons as inactive for
 * m_TransitionDelay seconds. A DOTween delayed call then restores them, with the clicked button
 * highlighted. The left and right arrows' interactability and tint follow _currentIndex.
 */
using System.Collections.Generic;
using DG.Tweening;
using Unity.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BottomTabController : MonoBehaviour
{
    [SerializeField] private Color m_ActiveColor;

    [SerializeField] private Color m_InactiveColor;
    [SerializeField] protected Color m_InteractableColor;

    /// <summary>
    /// Null until SetFirstSection or the first click.
    /// </summary>
    BottomPanelButton _currentButton;

    [ReadOnly]
    [SerializeField] protected List<BottomPanelButton> m_ButtonList = new();
    [SerializeField] protected List<string> m_SectionList;
    [SerializeField] protected BottomPanelButton m_BottomPanelButtonPrefab;

    [SerializeField] private UITransition uiTransition;


    [SerializeField]
    private float m_TransitionDelay = 2f;

    public static event System.Action<int> OnSectionSet;

    [SerializeField] private ChapterAPIManager chapterAPIManager;
    
    //Carousel arrows
    [SerializeField] private Button leftArrow;
    [SerializeField] private Button rightArrow;
    private int _currentIndex;

    /// <summary>
    /// Null until SetPdfDynamicSetup or PdfSetupComplete supplies it; every use goes through ?., so
    /// sections switch without it.
    /// </summary>
    PdfDynamicSetup _pdfDynamicSetup;

    void Awake()
    {
        // chapterAPIManager must be assigned in the Inspector, because it is dereferenced here and
        // in OnDestroy.
        chapterAPIManager.OnPdfSetupComplete += HandlePdfSetup;
        InitSectionButtons();
    }

    private void Start()
    {
        SetFirstSection();
    }

    public void SetPdfDynamicSetup(PdfDynamicSetup pdfDynamicSetup)
    {
        _pdfDynamicSetup = pdfDynamicSetup;
    }

    private void HandlePdfSetup(PdfDynamicSetup setup)
    {
        SetPdfDynamicSetup(setup); SetFirstSection();
    }

    public void SetFirstSection()
    {
        // The previous button is restored before button 0 is highlighted. If button 0 was already
        // current, this order leaves it in the active color rather than the interactable one.
        if (_currentButton != null)
            _currentButton.SetActiveState(true, m_InteractableColor);
        // Needs at least one section; an empty m_SectionList throws here.
        m_ButtonList[0].SetActiveState(true,m_ActiveColor);
        _currentButton = m_ButtonList[0];

        // The event is static, so every listener hears section changes from any instance.
        OnSectionSet?.Invoke( 0 );

        _pdfDynamicSetup?.UpdatePageInfo(0);
        _currentIndex = 0;
        UpdateArrowState();
    }

    protected virtual void InitSectionButtons()
    {
        m_ButtonList.Clear();

        foreach (var sectionName in m_SectionList)
        {
            var button = Instantiate(m_BottomPanelButtonPrefab, transform);
            button.SetText(sectionName);
            m_ButtonList.Add(button);

            // Subclasses that override this method must subscribe their own buttons, or clicks
            // will not switch sections.
            button.OnButtonClicked += UpdateButtonStates;
        }
    }

    protected void UpdateButtonStates(BottomPanelButton bottomPanelButton)
    {
        // Clicking the current tab is ignored, so the transition does not replay.
        if (_currentButton == bottomPanelButton)
            return;

        _currentButton = bottomPanelButton;

        // The index is found by reference and is -1 for a button not in the list.
        int i = m_ButtonList.IndexOf(bottomPanelButton);
        uiTransition.DeactivateBookUI();

        OnSectionSet?.Invoke(i);

        // All buttons but the locked ones are shown inactive during the transition and restored
        // after m_TransitionDelay seconds, e.g. 2 seconds by default.
        SetAllButtonStatus(false);

        DOVirtual.DelayedCall(m_TransitionDelay, () =>
        {
            SetAllButtonStatus(true);
            bottomPanelButton.SetActiveState(true,m_ActiveColor);
        });

        // The page info updates at once; only the button colors wait for the delay.
        _pdfDynamicSetup?.UpdatePageInfo(i);

        _currentIndex = i;
        
        UpdateArrowState();
    }

    private void SetAllButtonStatus(bool state)
    {
        Color targetColor = state ? m_InteractableColor : m_InactiveColor;
        foreach (var button in m_ButtonList)
        {
            // Locked buttons keep the state and color their LockedButtonHandler gave them.
            if (button.GetComponent<LockedButtonHandler>() != null)
                continue;
            // Setting state true uses m_InteractableColor; the clicked button gets m_ActiveColor
            // afterwards in the delayed call.
            button.SetActiveState(state, targetColor);
        }
    }

    private void OnDestroy()
    {
        // Mirrors the subscriptions made in Awake and InitSectionButtons.
        chapterAPIManager.OnPdfSetupComplete -= HandlePdfSetup;

        foreach (var button in m_ButtonList)
        {
            button.OnButtonClicked -= UpdateButtonStates;
        }
    }

    private void UpdateArrowState()
    {
        if (leftArrow != null)
        {
            bool canMoveLeft = _currentIndex > 0;
            leftArrow.interactable = canMoveLeft;

            var leftImg = leftArrow.GetComponent<Image>();
            // A disabled arrow is drawn at 25% alpha; an enabled one is opaque white.
            if (leftImg != null)
                leftImg.color = canMoveLeft ? Color.white : new Color(1, 1, 1, 0.25f);
        }

        if (rightArrow != null)
        {
            // Example: with 4 sections, the right arrow is disabled at index 3. With no buttons,
            // Count - 1 is -1, so it is always disabled.
            bool canMoveRight = _currentIndex < m_ButtonList.Count - 1;
            rightArrow.interactable = canMoveRight;

            var rightImg = rightArrow.GetComponent<Image>();
            if (rightImg != null)
                rightImg.color = canMoveRight ? Color.white : new Color(1, 1, 1, 0.25f);
        }
    }
}
