/*
 * Holds the combination-of-resistors section's four definition texts and its three resistor
 * models: series, parallel and combined. The models are exposed through read-only properties, so
 * callers can use them but cannot swap which object is assigned.
 */
using UnityEngine;

/// <summary>
/// Combination of resistors section: its definitions and its series, parallel and combined
/// resistor models.
/// </summary>
public class Sec10CombinationofResistorsController : MonoBehaviour
{
    /// <summary>
    /// These are public fields, so a value saved on the scene object in the Inspector replaces the
    /// default written here.
    /// </summary>
    [Header("Definitions")]
    public string definition = "Resistors can be joined in series, in parallel, or in a combination of both; the single resistance that could replace them all is the equivalent resistance.";
    public string defSeriesResistor = "In series, resistors are joined end to end and carry the same current; the equivalent resistance is their sum: R_s = R1 + R2 + ...";
    public string defParallelResistor = "In parallel, resistors are joined across the same two points and share the same voltage; the reciprocal of the equivalent resistance is the sum of the reciprocals: 1/R_p = 1/R1 + 1/R2 + ...";
    /// <summary>
    /// R_eq = R_s + R_p fits the combined model, which keeps its series branch and its parallel
    /// group in separate holders and lists.
    /// </summary>
    public string defEquivalantResistance = "In a combined circuit, the series part and the parallel group are reduced separately, then added: R_eq = R_s + R_p.";

    [Header("Models")]
    [SerializeField] private SeriesConnectionsOfResistors seriesConnectionsOfResistors;
    [SerializeField] private ParallelConnectionsOfResistors parallelConnectionsOfResistors;
    [SerializeField] private ParallelSeriesCombinationResistorController parallelSeriesCombinationResistorController;

    /// <summary>
    /// Expression-bodied getters with no setters, so each model can be assigned only through its
    /// serialized field.
    /// </summary>
    public SeriesConnectionsOfResistors SeriesConnectionsOfResistors => seriesConnectionsOfResistors;
    public ParallelConnectionsOfResistors ParallelConnectionsOfResistors => parallelConnectionsOfResistors;
    public ParallelSeriesCombinationResistorController ParallelSeriesCombinationResistorController => parallelSeriesCombinationResistorController;
}
