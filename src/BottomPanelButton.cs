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
  /// A fresh lambda is added on every enable and never removed, so after each re-enable one click
  /// raises the event once more.
  /// </summary>
  private void OnEnable()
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
