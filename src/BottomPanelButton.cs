using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BottomPanelButton : MonoBehaviour
{
  [SerializeField] private Button m_Button;
  [SerializeField] private Image m_Image;
  [SerializeField] private TextMeshProUGUI m_Text;
  
  public event Action<BottomPanelButton> OnButtonClicked;
  /// <summary>
  /// The click is wired once, so a button hidden and shown again still raises the event once.
  /// </summary>
  private void Awake()
  {
    m_Button.onClick.AddListener(() =>
    {
      OnButtonClicked?.Invoke(this);
    });
  }

  public void SetActiveState(bool state, Color color)
  {
    // The same flag sets whether the button can be clicked; color only tints the image.
    m_Button.interactable = state;
    m_Image.color = color;
  }

  public void SetText(string sectionText )
  {
    m_Text.text = sectionText;
  }
}
