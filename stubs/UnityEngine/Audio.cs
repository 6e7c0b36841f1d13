// Stand-in for Unity's engine: audio clips and sources (state is kept, no sound is played).
namespace UnityEngine
{
    // A silent clip of a length in seconds (made by EngineHost.CreateAudioClip).
    public sealed class AudioClip : Object
    {
        internal float lengthSeconds;
        public float length { get { return lengthSeconds; } }
    }

    public sealed class AudioSource : Behaviour
    {
        [System.NonSerialized] bool playing, paused;
        [System.NonSerialized] double startedAt, pausedAfter;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;
        public bool mute { get; set; }
        // Playing from Play until Stop or Pause, or until a clip that does not loop has run out
        // (on unscaled time, as audio is).
        public bool isPlaying
        {
            get { return playing && !paused && (loop || clip == null || clip.length <= 0 || World.unscaledTime - startedAt < clip.length); }
        }
        public void Play() { playing = true; paused = false; startedAt = World.unscaledTime; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { if (playing && !paused) { paused = true; pausedAfter = World.unscaledTime - startedAt; } }
        public void UnPause() { if (paused) { paused = false; startedAt = World.unscaledTime - pausedAfter; } }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }
}
