/*
 * Hides the panel at start and wires the exit button to hide it again. ShowPanel activates the
 * panel and pops its second child in from zero scale with a 0.5-second OutBack tween.
 */
using UnityEngine;
using UnityEngine.UI;
using EasyUI.Toast;
using DG.Tweening;
public class BuyTextPanel : MonoBehaviour
{

    [SerializeField] private Button exitBtn;
    [SerializeField] private GameObject panel;
    
   
    // Start is called before the first frame update  
    void Start()
    {
        panel.SetActive(false);
        exitBtn.onClick.AddListener(Exit);

    }

    private void ShowPanel()
    {
        panel?.SetActive(true);
        
        if (panel == null)
        {
            return;
        }
        // The panel must have at least two children, because GetChild(1) is its second child.
        panel.transform.GetChild(1).localScale = Vector3.zero;
        panel.transform.GetChild(1).DOScale(1, 0.5f).SetEase(Ease.OutBack);
    }

    private void Exit()
    {
        panel?.SetActive(false);
    }

}
