using UnityEngine;

namespace Script.Audio
{
    /// <summary>
    /// The app's sound settings: master volume and mute on the listener, and mute for the
    /// background music and the sound effects on their own sources.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        public static AudioManager Instance { get; private set; }

        [Header("Sources")]
        [SerializeField] private AudioSource bgmSource;
        [SerializeField] private AudioSource sfxSource;

        private float _masterVolume = 1f;

        private void Awake()
        {
            if (Instance != null && Instance != this)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Sets the master volume; the listener plays at it, so a master mute ends here.
        /// </summary>
        public void SetMasterVolume(float volume)
        {
            _masterVolume = Mathf.Clamp01(volume);
            AudioListener.volume = _masterVolume;
        }

        public void MuteUnmuteMaster(bool masterMuted, bool bgmMuted)
        {
            AudioListener.volume = masterMuted ? 0f : _masterVolume;
            bgmSource.mute = bgmMuted;
        }

        public void MuteUnmuteSfx()
        {
            sfxSource.mute = !sfxSource.mute;
        }

        public void MuteUnmuteBGM()
        {
            bgmSource.mute = !bgmSource.mute;
        }
    }
}
