/*
 * Fills the six text fields of one table row: the index as an integer, each float rounded to its
 * column's decimal places.
 */
using UnityEngine;
using TMPro;

public class DataRow : MonoBehaviour
{
    public TMP_Text no;
    public TMP_Text t1;
    public TMP_Text t2;
    public TMP_Text l1;
    public TMP_Text l2;
    public TMP_Text dL;

    public void SetRow(
        int index,
        float _t1,
        float _t2,
        float _l1,
        float _l2,
        float _dL
    )
    {
        no.text = index.ToString();
        t1.text = $"{_t1:F2}";
        t2.text = $"{_t2:F2}";
        // One decimal here, so 12.34 shows as 12.3.
        l1.text = $"{_l1:F1}";
        l2.text = $"{_l2:F4}";
        dL.text = $"{_dL:F4}";
    }
}
