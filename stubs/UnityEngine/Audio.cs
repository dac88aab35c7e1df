// Stand-in for the engine's audio types (the engine is absent here): plain holders; a source
// "plays" a clip for the clip's length of game time, and nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioSource : Component
    {
        float startedAt = float.NegativeInfinity;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        /// <summary>The playing position in the clip, in seconds; setting it moves the start.</summary>
        public float time
        {
            get { return isPlaying ? (Time.time - startedAt) * Mathf.Abs(pitch) : 0f; }
            set { if (isPlaying) startedAt = Time.time - value / Mathf.Abs(pitch); }
        }
        public bool isPlaying
        {
            get { return clip != null && (loop ? startedAt > float.NegativeInfinity : Time.time < startedAt + clip.length / Mathf.Abs(pitch)); }
        }
        public void Play() { startedAt = Time.time; }
        public void Stop() { startedAt = float.NegativeInfinity; }
        public void PlayOneShot(AudioClip oneShot) { }
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { }
    }
}
