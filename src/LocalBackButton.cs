/*
 * Shows a back button whenever a MenuBarHandler reports that a menu button was clicked, and binds
 * it to restore that menu bar and hide the opened content. The subscription lasts only while this
 * component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalBackButton : MonoBehaviour
{

    [SerializeField] private MenuBarHandler menuBarHandler;
    [SerializeField] private Button localBackButton;

    void OnEnable()
    {
        if(menuBarHandler == null)
        {
            Utilities.LogX.Error<MonoBehaviour>("Require MenuBarHandler reference",nameof(MenuBarHandler),gameObject);
            return;
        }
        menuBarHandler.OnMenuBarButtonClicked += HandleMenuBarButtonClicked;
    }

    private void HandleMenuBarButtonClicked(GameObject menuBarGO, GameObject contentGO)
    {
        
        localBackButton.transform.parent.gameObject.SetActive(true);
        // Clearing first means only the most recent pair is restored; otherwise earlier content
        // objects would be toggled too.
        localBackButton.onClick.RemoveAllListeners();
        localBackButton.onClick.AddListener(() =>
        {
            menuBarGO.SetActive(true);
            contentGO.SetActive(false);
            // activeInHierarchy stays false if an ancestor is inactive, and in that case the back
            // button's container is left visible.
            if (menuBarGO.activeInHierarchy)
            {
                localBackButton.transform.parent.gameObject.SetActive(false);
            }

        });
    }

    private void OnDisable()
    {
        if(menuBarHandler == null)
        {
            return;
        }

        menuBarHandler.OnMenuBarButtonClicked -= HandleMenuBarButtonClicked;
    }
}
