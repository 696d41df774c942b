/*
 * Reads the menu scene name from MyBack at start and shows the menu button; goBack forces portrait
 * orientation and loads that scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ResetButtonClick : MonoBehaviour
{
    [SerializeField] private Button menuButton;
    private string menuScene;

    private void Start()
    {
        menuScene = MyBack.menuScene;
        if (menuButton == null)
        {
            return;
        }

        menuButton.gameObject.SetActive(true);
        menuButton.interactable = true;
    }

    public void goBack()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        SceneManager.LoadScene(menuScene);
    }
}
