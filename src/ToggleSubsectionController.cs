/*
 * Base class for sections driven by a submenu. Subclasses initialize their data in Awake and
 * handle submenu button indexes and the enabling and disabling of subsections. The base class
 * shows the submenu on every enable and keeps the click handler subscribed from Start until
 * destruction.
 */
using UI;
using UnityEngine;

public abstract class ToggleSubsectionController : MonoBehaviour
{
    [SerializeField] private SubMenuToggleControll m_Submenu;

    public SubMenuToggleControll SubMenuToggleControll => m_Submenu;

    protected abstract void InitSubSectionData();
    protected abstract void OnSubmenuButtonClicked(int index);
    protected abstract void EnableNewSubSection();
    protected abstract void DisableCurrentSubSection();

    /// <summary>
    /// Overrides must call base.Awake, or InitSubSectionData never runs.
    /// </summary>
    protected virtual void Awake()
    {
        InitSubSectionData();
    }

    void OnEnable()
    {
        m_Submenu.Show();
    }

    private void Start()
    {
        // The subscription starts in Start, so clicks before the first frame are not handled; it
        // stays while the component is disabled.
        SubMenuToggleControll.OnSubmenuButtonClicked += OnSubmenuButtonClicked;
    }

    private void OnDestroy()
    {
        SubMenuToggleControll.OnSubmenuButtonClicked -= OnSubmenuButtonClicked;
    }
}
