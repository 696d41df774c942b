/*
 * Tab bar variant in which only the first freeButtonCount sections are clickable. Every later
 * button gets a LockedButtonHandler that tints it lockedColor and receives its clicks instead of
 * the section switch.
 */
using UnityEngine;

public class BottomTabWithLock : BottomTabController
{
    [Header("Free Button Count (Only this project)")]
    [SerializeField] private int freeButtonCount = 3; // Number of free buttons
    [SerializeField] private Color lockedColor = Color.gray;

    protected override void InitSectionButtons()
    {
        m_ButtonList.Clear();

        for (int i = 0; i < m_SectionList.Count; i++)
        {
            var button = Instantiate(m_BottomPanelButtonPrefab, transform);
            button.SetText(m_SectionList[i]);
            m_ButtonList.Add(button);

            // Example: with freeButtonCount 3 and 5 sections, indexes 0–2 switch sections while 3
            // and 4 are locked.
            if (i < freeButtonCount)
            {
                button.OnButtonClicked += UpdateButtonStates;
                button.SetActiveState(true, m_InteractableColor);
            }
            else
            {
                // The handler component is also how the base class's SetAllButtonStatus recognizes
                // locked buttons and leaves their color alone.
                var lockedButtonHandler = button.gameObject.AddComponent<LockedButtonHandler>();
                lockedButtonHandler.Init(button, lockedColor);
            }
        }
    }
}
