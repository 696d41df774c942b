using TMPro;
using UnityEngine;

/// <summary>
/// Resistance model: a cable whose length and cross-section follow the inputs, labels for its
/// resistivity and resistance, and a heat source that can be shown under it.
/// </summary>
public class Sec1EffectofTemperatureonResistanceController : MonoBehaviour
{
    [Header("Definitions")]
    public string resistanceDef = "Resistance is the opposition a conductor offers to the flow of current. At a fixed temperature it grows with the conductor's length and falls with its cross-sectional area: R = ρl/A.";
    public string heatResestanceDef = "The resistance of a metal conductor rises with its temperature: heating the wire makes its atoms vibrate more and hinder the moving electrons.";

    [Header("Model")]
    [SerializeField] private Transform cable;
    [SerializeField] private GameObject heatSource;

    [Header("Labels")]
    [SerializeField] private TMP_Text formulaText;
    [SerializeField] private TMP_Text resistivityText;
    [SerializeField] private TMP_Text resistanceText;

    public void SetFormula()
    {
        formulaText.text = "R = ρl/A";
    }

    public void SetResistivity(float resistivity)
    {
        resistivityText.text = $"ρ = {resistivity:F2} Ωm";
    }

    public void SetResistance(float resistance)
    {
        resistanceText.text = $"R = {resistance:F2} Ω";
    }

    // The cable lies along x: its length is the x scale, its cross-section the y and z scales.
    public void SetCableLength(float length)
    {
        Vector3 scale = cable.localScale;
        cable.localScale = new Vector3(length, scale.y, scale.z);
    }

    public void SetCableArea(float area)
    {
        float side = Mathf.Sqrt(area);
        cable.localScale = new Vector3(cable.localScale.x, side, side);
    }

    public void SetHeatsourceActive(bool active)
    {
        heatSource.SetActive(active);
    }

    public bool IsHeatActive()
    {
        return heatSource.activeSelf;
    }
}
