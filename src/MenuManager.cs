using AYellowpaper.SerializedCollections;
using System.Collections;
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
        SceneManager.LoadScene(menuScene);
        StartCoroutine(SetPortraitMode());
    }
    private IEnumerator SetPortraitMode()
    {
        yield return null;
        Screen.orientation = ScreenOrientation.Portrait;
    }

}
