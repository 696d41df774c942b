/*
 * Finds the UI Toolkit element named MenuBtn in this object's UIDocument. On a click it switches
 * the screen to portrait and loads menuScene.
 */
using UnityEngine;
using UnityEngine.UIElements;
using UnityEngine.SceneManagement;

public class PhysicMenuManager : MonoBehaviour
{
    private UIDocument document;
    [SerializeField] private string menuScene;
    private Button _button;
    
    private void OnEnable() 
    {
        document = GetComponent<UIDocument>();
        // The document must contain a Button named MenuBtn, because the as-cast yields null for a
        // missing element or one of another type.
        _button = document.rootVisualElement.Q("MenuBtn") as Button;
        _button.RegisterCallback<ClickEvent>(OnMenuSceneClick);
    }
    
    private void OnDisable()
    {
        //UnRegister MenuWindowBtn
        _button.UnregisterCallback<ClickEvent>(OnMenuSceneClick);
        
    }
    
    private void OnMenuSceneClick(ClickEvent evt)
    {
        print("MenuSceneClick Called");
        Screen.orientation = ScreenOrientation.Portrait;
        SceneManager.LoadScene(menuScene);
        
    }
}
