/*
 * Colors and wires each subject button from a comma-separated list of purchased subject ids stored
 * in PlayerPrefs under PurchasedSubjects. Purchased subjects get activeColor and raise
 * OnButtonClick with their scene name, which SubjectManager turns into a scene load. Other
 * subjects get inactiveColor and open a purchase panel that scales in and offers the purchase
 * link. Wiring happens only in Start, so a purchase saved later shows after the component starts
 * again.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using EGF.UI;
using EasyUI.Toast;
public class CourseManager : UIPanelBase {
    [System.Serializable]
    public struct SubjectButton
    {
        public int subjectId;
        public Button button;
        public string scenesName;
    }
    
    [SerializeField] private SubjectButton[] subjectButtons;
    [SerializeField] private GameObject purchasePanner;
    [SerializeField] private GameObject purchaseGameObject;
    [SerializeField] private Button purchasePannerHideButton;
    [SerializeField] private Button purchaseButton;
    [SerializeField] private string purchaseUrlLink = "https://wellalio.com/all-courses/24";
    [SerializeField] private Color activeColor;
    [SerializeField] private Color inactiveColor;
    
    public event Action<string> OnButtonClick;

    void Start()
    {
        // Retrieve purchased subjects
        string purchasedProducts = PlayerPrefs.GetString("PurchasedSubjects", "");
        // For example, "3,7" marks ids 3 and 7. An empty string splits into one empty entry that
        // fails int.TryParse, so no subject counts as bought.
        string[] purchasedSubjects = purchasedProducts.Split(',');

        for (int i = 0; i < subjectButtons.Length; i++)
        {
            if (subjectButtons[i].button)
            {

                Image buttonImage = subjectButtons[i].button.GetComponent<Image>();
                bool isPurchased = false;

            
                // Check if the subject is purchased
                foreach (string subjectId in purchasedSubjects)
                {
                    // Entries that are not integers are skipped instead of throwing.
                    if (int.TryParse(subjectId, out int id) && subjectButtons[i].subjectId == id)
                    {
                        print("subjectId:" + id);
                        isPurchased = true;

                        // Enable the button for purchased subjects
                        int nameIndex = i;
                        // Clearing first leaves the scene-name listener as the button's only
                        // runtime listener.
                        subjectButtons[i].button.onClick.RemoveAllListeners();

                        // The lambda captures nameIndex, a fresh copy of i on each pass; capturing
                        // the shared loop variable would make every button send the scene name at
                        // index subjectButtons.Length.
                        subjectButtons[i].button.onClick.AddListener((() =>
                        {
                            OnButtonClick?.Invoke(subjectButtons[nameIndex].scenesName);
                        }));
                
                        break;
                    }
                }

                // Update button color based on purchase status
                if (isPurchased)
                {
                    buttonImage.color = activeColor;
                }
                else
                {
                    buttonImage.color = inactiveColor;
                    // Clearing first means an unpurchased button only opens the purchase panel.
                    subjectButtons[i].button.onClick.RemoveAllListeners();
                    subjectButtons[i].button.onClick.AddListener(ShowPanner);
                }
            
            }
        }

        purchaseButton?.onClick.AddListener(OpenURL);

        purchasePannerHideButton?.onClick.AddListener(HidePurchasePanel);
    }
    void ShowPanner()
    {
        if (!purchasePanner)
        {
            return;
        }
        
        // purchaseGameObject must be assigned. Its scale is reset to zero so every opening replays
        // the 0.5-second pop-in.
        purchasePanner?.SetActive(true);
        purchaseGameObject.transform.localScale = Vector3.zero;
        purchaseGameObject.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
        
    }
    void OpenURL()
    {
        Application.OpenURL(purchaseUrlLink);
        HidePurchasePanel();
    }

    private void HidePurchasePanel()
    {
        purchasePanner?.SetActive(false);
    }
    

    private void OnDestroy()
    {
        // Stops tweens on the purchase object so none keeps running on a destroyed transform.
        if (purchaseGameObject) purchaseGameObject.transform.DOKill();
    }
}
