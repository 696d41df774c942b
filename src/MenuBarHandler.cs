using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu bar: each of its buttons opens a content panel in place of the bar and reports the
/// bar and the panel it opened.
/// </summary>
public class MenuBarHandler : MonoBehaviour
{
    [Serializable]
    public struct MenuBarButton
    {
        public Button button;
        public GameObject content;
    }

    [Header("Menu bar")]
    [SerializeField] private GameObject menuBar;
    [SerializeField] private MenuBarButton[] menuBarButtons;

    public event Action<GameObject, GameObject> OnMenuBarButtonClicked;

    private void Start()
    {
        foreach (MenuBarButton item in menuBarButtons)
        {
            GameObject content = item.content;
            item.button.onClick.AddListener(() => OpenContent(content));
        }
    }

    private void OpenContent(GameObject content)
    {
        menuBar.SetActive(false);
        content.SetActive(true);
        OnMenuBarButtonClicked?.Invoke(menuBar, content);
    }
}
