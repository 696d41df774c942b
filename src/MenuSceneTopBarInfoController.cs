/*
 * At Start, copies the configured subject sprite and name into the top bar's image and text. The
 * ContextMenu entry lets the same copy run from the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MenuSceneTopBarInfoController : MonoBehaviour
{
    [Header("Content Refs")]
    [SerializeField] private Image subjectBg;
    [SerializeField] private TextMeshProUGUI subjectName;

    [Header("Item Refs")]
    [SerializeField] private Sprite subjectBgImage;
    [SerializeField] private string subjectNameText;

    void Start()
    {
        SetSubjectInfo();
    }

    [ContextMenu("Set Subject Info")]
    public void SetSubjectInfo()
    {
        subjectBg.sprite = subjectBgImage;
        subjectName.text= subjectNameText;
    }
}
