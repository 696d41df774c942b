// Stand-in for the engine's audio (AudioListener, AudioSource, AudioClip): it keeps the volume,
// mute and play state the scripts set; no sound is made.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public static class AudioListener
    {
        static AudioListener()
        {
            FrameLoop.Resetting += () =>
            {
                volume = 1f;
                pause = false;
            };
        }

        public static float volume { get; set; } = 1f;

        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public bool mute { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }
}
