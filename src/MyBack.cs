/*
 * Holds static strings that persist across scene loads; menuScene defaults to MenuScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MyBack : MonoBehaviour
{
    public static string demoSceneMyBack;
    public static string sceneTypeMyBack;
    public static string menuScene = "MenuScene";
}
