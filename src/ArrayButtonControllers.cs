/*
 * Makes the buttons act as tabs. Pressing one hides every object in _indexGameobjects and
 * re-enables all buttons, then shows the object at that button's index and disables that button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrayButtonControllers : MonoBehaviour
{
    public Button[] buttons;

    public GameObject[] _indexGameobjects;

    void Start()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            // Copying i gives each listener its own index; capturing the shared loop variable
            // would make every button pass buttons.Length.
            int index = i;
            buttons[i].onClick.AddListener(() => OnButtonPressed(index));
        }
    }

    void OnButtonPressed(int index)
    {
        foreach (GameObject gameObject in _indexGameobjects)
        {
            gameObject.SetActive(false);
        }

        foreach (Button button in buttons)
        {
            button.interactable = true;
        }
        // Check if the index exists in the gameobject list
        if (index >= 0 && index < _indexGameobjects.Length)
        {
            _indexGameobjects[index].SetActive(true);
            buttons[index].interactable = false;
        }
    }
}
