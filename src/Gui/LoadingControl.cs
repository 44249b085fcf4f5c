/*
 * Shows or hides the loading overlay by playing the show or hide clip on the object's Animation;
 * the private DynIcon plays the dynIcon clip.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Gui {
    public class LoadingControl : MonoBehaviour {

        public DrawTexture modal;
		public DrawTextureWithTexCoords animIcon;

        public AnimationClip dynIcon;
        public AnimationClip show, hide;

        public void Enable() {
            animation.Play(show.name);
        }

        public void Disable() {
            animation.Play(hide.name);
        }

        private void DynIcon() {
            animation.Play(dynIcon.name);
        }

    }
}
