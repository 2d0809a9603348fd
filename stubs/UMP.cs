// Stand-in for the UMP video player (UniversalMediaPlayer). It decodes nothing: Time advances with the
// frames while playing, and Play puts a blank texture of Width x Height on each rendering object. The
// scene or a test sets the frame size and the track counts.
using UnityEngine;

namespace UMP
{
    public class UniversalMediaPlayer : MonoBehaviour
    {
        public string Path;
        public long Time;
        public float Volume;
        public int AudioTrack, SubtitleTrack;
        public int AudioTracksCount, SubtitleTracksCount;
        public int Width = 640, Height = 480;
        public GameObject[] RenderingObjects = new GameObject[0];
        public bool IsPlaying { get; private set; }

        public long GetTime() => Time;
        public int GetAudioTracksCount() => AudioTracksCount;
        public int GetSubtitleTracksCount() => SubtitleTracksCount;

        public void Play()
        {
            IsPlaying = true;
            foreach (var renderingObject in RenderingObjects)
                renderingObject.GetComponent<MeshRenderer>().material.mainTexture = new Texture2D(Width, Height);
        }

        public void Stop() => IsPlaying = false;

        void Update()
        {
            if (IsPlaying) Time += (long)(UnityEngine.Time.deltaTime * 1000);
        }
    }
}
