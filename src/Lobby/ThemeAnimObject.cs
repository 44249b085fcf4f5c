/*
 * Plays its clips in order, one per Play call, and ignores calls while a clip is still playing.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Lobby
{   
    public class ThemeAnimObject : MonoBehaviour
    {

        public AnimationClip[] clips;
        int current;

        void Start()
        {
            // When the component auto-plays, the counter starts at 1, so the first Play call skips
            // clips[0].
            if (animation.playAutomatically)
                current ++;
        }

        public void Play()
        {
            if (animation.isPlaying)
                return;

            // Wraps around, so with 3 clips the order is 0, 1, 2, 0.
            if (current >= clips.Length)
                current = 0;

            animation.Play(clips [current].name);
            current++;
        }
    }
}
