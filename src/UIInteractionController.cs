/*
 * Gives scripts one scene-wide access point to the right-hand info panel, which it shows and
 * hides, and to six control prefabs. Its getters return the prefab references themselves, so any
 * copy under the panel comes from the caller instantiating one.
 */
using UnityEngine;

namespace UIInteractions
{
    /// <summary>
    /// Owns the right-hand info panel of a chapter screen and the prefab of each pooled control
    /// that the chapter managers instantiate under it.
    /// </summary>
    public class UIInteractionController : MonoBehaviour
    {
        public static UIInteractionController Instance { get; private set; }

        [Header("Info Panel")]
        [SerializeField] private GameObject uiSection;

        [Header("Pooled Control Prefabs")]
        [SerializeField] private UISliders uiSliderPrefab;
        [SerializeField] private UITMPTextGUIs uiTMPTextGUIPrefab;
        [SerializeField] private UIButtons uiButtonPrefab;
        [SerializeField] private UIInputFields uiInputFieldPrefab;
        [SerializeField] private UIDropdowns uiDropdownPrefab;
        [SerializeField] private UITogglers uiTogglerPrefab;

        private void Awake()
        {
            // Only the first controller to wake becomes Instance. A later one still runs but can't
            // be reached through Instance, and nothing here clears Instance when its object is
            // destroyed.
            if (Instance == null)
            {
                Instance = this;
            }
        }

        public GameObject GetUISection()
        {
            return uiSection;
        }

        public void SetUISectionActiveStatus(bool status)
        {
            uiSection.SetActive(status);
        }

        public UISliders GetUISlider() => uiSliderPrefab;

        public UITMPTextGUIs GetUITMPTextGUI() => uiTMPTextGUIPrefab;

        public UIButtons GetUIButton() => uiButtonPrefab;

        public UIInputFields GetUIInputField() => uiInputFieldPrefab;

        public UIDropdowns GetUIDropdown() => uiDropdownPrefab;

        public UITogglers GetUIToggler() => uiTogglerPrefab;
    }
}
