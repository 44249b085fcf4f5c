/*
 * Plays an entry or exit animation for an icon, taking the pair of clips at the index passed to
 * In, and can destroy its own object.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Lobby
{
    public class PhoneIcon : MonoBehaviour
    {
        public AnimationClip[] animIn;
        public AnimationClip[] animOut;

        int idx;

        public void In(int idx)
        {
            this.idx = idx;
            animation.Play(animIn[idx].name);
        }

        public void Out()
        {
            // Uses the index saved by In. If In was never called, idx is 0.
            animation.Play(animOut[idx].name);
        }

        public void OwnDestroy()
        {
            Destroy(gameObject);
        }
    }
}
