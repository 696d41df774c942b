/*
 * Toggles the profile panel on each click of the profile button and restarts a pop-in scale tween
 * on the panel's second child.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ProfileManage : MonoBehaviour
{
    [SerializeField] private Button profileBtn;
    [SerializeField] private GameObject profilePanel;

    // Start is called before the first frame update
    void Start()
    {
        profileBtn.onClick.AddListener(ActiveObject);
    }

    private void ActiveObject()
    { 
        if (profilePanel== null)
        {
            return;
        }
        
        // The child is reset to zero scale and tweened on every click, including the click that
        // hides the panel.
        bool activeSelf = profilePanel.gameObject.activeSelf;
        profilePanel?.gameObject.SetActive(!activeSelf);
        
        profilePanel.transform.GetChild(1).localScale = Vector3.zero;
        profilePanel.transform.GetChild(1).DOScale(1, 0.5f).SetEase(Ease.OutBack);
    }
    private void OnDestroy()
    {
        DOTween.KillAll();
    }
}
