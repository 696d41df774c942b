// Stand-in for the engine's audio (AudioListener, AudioSource): it keeps the volume and mute
// state the scripts set; no sound is made.
namespace UnityEngine
{
    public static class AudioListener
    {
        static AudioListener()
        {
            FrameLoop.Resetting += () =>
            {
                volume = 1f;
            };
        }

        public static float volume { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        public bool mute { get; set; }

        public bool loop { get; set; }
    }
}
