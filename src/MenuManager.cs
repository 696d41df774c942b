using AYellowpaper.SerializedCollections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    [SerializeField] private string menuScene;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("Escape key pressed");

            HandleBackButtonPress();
        }
    }

    private void HandleBackButtonPress()
    {
        // Portrait is set before loading: the load destroys this object, so nothing runs after it.
        Screen.orientation = ScreenOrientation.Portrait;
        SceneManager.LoadScene(menuScene);
    }

}
