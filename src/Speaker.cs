using System;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Speaker : MonoBehaviour
{
    /// <summary>
    /// The no-op default lets this be invoked with no subscribers and no null check.
    /// </summary>
    public static Action<float[], int> OnAudioFrame = delegate (float[] data, int channels) { };
    public float[] samples;
    public AudioSource audioSource;
    public AudioChannels channel;
    public bool muteOtherChannel = false;

    public bool allowCapture = true;
    public bool clearAfter = true;

    void Awake()
    {
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }
        samples = new float[2048];
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Both buffers are read as interleaved stereo pairs, left at even indexes and right at odd.
    /// Left plays the left sample on both sides, Right plays the right sample on both sides, and
    /// Both passes the pair through.
    /// </summary>
    void OnAudioFilterRead(float[] data, int channels)
    {
        for (int i = 0; i < data.Length && i < samples.Length; i += 2)
        {
            switch (channel)
            {
                case AudioChannels.Right:
                data[i] = samples[i + 1];
                break;
                default:
                case AudioChannels.Left:
                case AudioChannels.Both:
                data[i] = samples[i];
                break;
            }
            switch (channel)
            {
                case AudioChannels.Left:
                data[i + 1] = samples[i];
                break;
                default:
                case AudioChannels.Right:
                case AudioChannels.Both:
                data[i + 1] = samples[i + 1];
                break;
            }

            // Mute blanks the opposite side: Right with mute gives a left of 0 and the right
            // sample on the right. Both is never muted.
            if (muteOtherChannel)
            {
                switch (channel)
                {
                    case AudioChannels.Right:
                    data[i] = 0;
                    break;
                    case AudioChannels.Left:
                    data[i + 1] = 0;
                    break;
                }
            }

            // Played samples are zeroed, so a missed push plays silence instead of repeating the
            // last buffer.
            if (clearAfter)
            {
                samples[i] = 0;
                samples[i + 1] = 0;
            }
        }
        // Subscribers get the frame as played, so clearing the samples leaves it intact.
        OnAudioFrame(data, channels);
    }

    public void PushAudioSamples(float[] data)
    {
        if (allowCapture)
        {
            // The buffer keeps the last incoming length until a push of a different size arrives.
            if (samples.Length != data.Length)
            {
                samples = new float[data.Length];
            }
            for (int i = 0; i < data.Length && i < samples.Length; i++)
            {
                samples[i] = data[i];
            }
        }
    }
}
