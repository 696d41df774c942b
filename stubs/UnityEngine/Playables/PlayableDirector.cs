// Stand-in for UnityEngine.Playables.PlayableDirector (Unity's Timeline): while playing, time
// advances with the frame loop and holds at the end (wrap mode Hold, so `stopped` is not raised);
// nothing is animated.
using System;

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused,
        Playing
    }

    public class PlayableDirector : MonoBehaviour
    {
        public PlayState state { get; private set; } = PlayState.Paused;

        public double time { get; set; }

        /// <summary>The timeline asset's length; set by the scene.</summary>
        public double duration { get; set; }

        public event Action<PlayableDirector> stopped;

        public void Play() => state = PlayState.Playing;

        public void Pause() => state = PlayState.Paused;

        public void Evaluate() { }

        private void Update()
        {
            if (state == PlayState.Playing) time = Math.Min(duration, time + Time.deltaTime);
        }
    }
}
