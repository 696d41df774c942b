/*
 * Panel whose opinion button opens the configured URL through Application.OpenURL.
 */
using EGF.UI;
using UnityEngine;
using UnityEngine.UI;

public class MenuBarSectionController : UIPanelBase
{
    [SerializeField] protected Button opnionBtn;
    [SerializeField] private string URL;

    private void Start()
    {
        opnionBtn?.onClick.AddListener(OpinionUrl);
    }

    private void OpinionUrl()
    {
        Application.OpenURL(URL);
    }
}
