using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// Activates every metric below it and writes their output, one a line, into its text each frame.
/// </summary>
public class Metrics : MonoBehaviour
{
    public TextMeshProUGUI text;
    BaseMetric[] metrics;

    void Start()
    {
        metrics = GetComponentsInChildren<BaseMetric>();
        foreach (BaseMetric metric in metrics)
        {
            metric.Activate();
        }
    }

    void Update()
    {
        text.text = string.Join("\n", metrics.Select(metric => metric.Output));
    }
}
