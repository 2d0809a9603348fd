using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class FPSMetric : BaseMetric
{
    public string Format = "00";
    public int SamplesKept = 100;
    public string Suffix = " FPS";

    List<float> Samples = new List<float>();

    void Awake()
    {
        Setup(this);
    }

    public override string UpdateOutput()
    {
        // One frame time is sampled per update, not per frame, so the average spans the last
        // SamplesKept updates. Samples averaging 0.02s give "50 FPS".
        Samples.Add(Time.unscaledDeltaTime);
        while (Samples.Count > SamplesKept)
        {
            // The oldest samples are dropped first.
            Samples.RemoveAt(0);
        }
        StringBuilder builder = new StringBuilder();
        builder.Append((1f/AverageSamples()).ToString(Format));
        builder.Append(Suffix);
        Output = builder.ToString();
        return Output;
    }

    float AverageSamples()
    {
        float sum = 0f;
        for (int i = 0; i < Samples.Count; i++)
        {
            sum += Samples[i];
        }
        return sum / Samples.Count;
    }
}
