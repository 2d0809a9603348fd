using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands the audio of its player's AudioSource to the speakers; none while the player is recycled.
/// </summary>
public class PooledAudioOutput : MonoBehaviour
{
    public List<Speaker> Speakers = new List<Speaker>();

    void OnAudioFilterRead(float[] data, int channels)
    {
        if (Speakers == null)
        {
            return;
        }
        foreach (Speaker speaker in Speakers)
        {
            speaker.PushAudioSamples(data);
        }
    }
}
