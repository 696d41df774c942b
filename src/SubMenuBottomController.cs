/*
 * Switches between a submenu icon and the open submenu. Clicking the icon button opens the submenu
 * and hides the icon; a left mouse press that is not over UI closes the submenu and shows the icon
 * again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UIElements;

public class SubMenuBottomController : MonoBehaviour
{
    public GameObject subMenuIcon;
    public GameObject subMenu;

    [SerializeField] private UnityEngine.UI.Button subMenuIconButton;
    void Start()
    {
        subMenuIconButton.onClick.AddListener(OnSubMenuIconClicked);
    }

    void Update()
    {
        // Checked every frame, but only the frame of the press counts, and only while the submenu
        // is open.
        if (!Input.GetMouseButtonDown(0) || !subMenu.activeSelf) return;

        if (IsPointerOverUIElement()) return;
        subMenu.SetActive(false);
        subMenuIcon.SetActive(true);
    }

    private void OnSubMenuIconClicked()
    {
        if (subMenu == null) return;

        subMenu.SetActive(true);
        subMenuIcon.SetActive(false);
    }

    bool IsPointerOverUIElement()
    {
        // When the selected object carries a PanelEventHandler, the press counts as outside UI, so
        // the submenu closes.
        var selectedObject = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        if (selectedObject != null && selectedObject.TryGetComponent<PanelEventHandler>(out _))
        {
            return false;
        }

        // With no current EventSystem, this returns false and any press closes the submenu.
        return EventSystem.current && EventSystem.current.IsPointerOverGameObject();
    }
}
