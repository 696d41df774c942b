using UnityEngine;

/// <summary>
/// Opens and closes the book UI of the chapter screen.
/// </summary>
public class UITransition : MonoBehaviour
{
    [Header("Book UI")]
    [SerializeField] private GameObject bookUI;

    public void DeactivateBookUI()
    {
        if (bookUI != null)
            bookUI.SetActive(false);
    }
}
