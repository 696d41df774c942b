/*
 * Makes the buttons exclusive toggles for the objects at the same index. All objects start hidden,
 * at most one is shown at a time, and clicking the button of the shown object hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Drawing
{
    public class ToggleSystem : MonoBehaviour
    {
        public Button[] buttons;       
        public GameObject[] gameObjects; 
        /// <summary>
        /// -1 means no object is shown. Otherwise it holds the index of the shown object.
        /// </summary>
        private int _currentActiveIndex = -1;

        private void Start()
        {
            foreach (GameObject obj in gameObjects)
            {
                obj.SetActive(false);
            }
            for (int i = 0; i < buttons.Length; i++)
            {
                int index = i; 
                buttons[i].onClick.AddListener(() => HandleToggle(index));
            }
        }
        private void HandleToggle(int index)
        {
            // A second click on the same button closes its object, leaving none shown.
            if (_currentActiveIndex == index)
            {
                gameObjects[index].SetActive(false);
                _currentActiveIndex = -1;
                return;
            }

            // Hides the previously shown object before showing the new one, so only one is
            // visible.
            if (_currentActiveIndex >= 0)
            {
                gameObjects[_currentActiveIndex].SetActive(false);
            }
            gameObjects[index].SetActive(true);
            _currentActiveIndex = index;
        }
    }
}
