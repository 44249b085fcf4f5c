/*
 * Cross-fades a sequence of images on one DrawTexture using a fade-in and a fade-out clip. Next
 * shows the first image by fading in; for later images it stores the image and fades out first.
 * When FadeOutEnd runs, it swaps in the stored image and fades in. After End, it instead invokes
 * the view's imagesEnd callback, if set, and destroys itself.
 */
using PribeLor.SmartTvLobby.Gui;
using PribeLor.SmartTvLobby.Manager;
using UnityEngine;

namespace PribeLor.SmartTvLobby.AnimEvent
{
    public class AdsImages : AnimEvent
    {
        public AnimationClip fadeIn;
        public AnimationClip fadeOut;
        public DrawTexture gui;
        private AdView _view;
        private Texture nextImage;
        private bool isEnd;

        private void Start()
        {
            _view = (AdView) view;
        }

        public void Next(Texture image)
        {
            // Calls made during any fade are dropped, not queued, so an image passed mid-animation
            // is never shown.
            if (animation.isPlaying) return;

            if (gui.image == null)
            {
                gui.image = image;
                animation.Play(fadeIn.name);
            }
            else
            {
                nextImage = image;
                animation.Play(fadeOut.name);
            }
        }

        public void End()
        {
            isEnd = true;
            animation.Play(fadeOut.name);
        }

        private void FadeOutEnd()
        {
            if (!isEnd)
            {
                gui.image = nextImage;
                animation.Play(fadeIn.name);
            }
            else
            {
                if (_view.imagesEnd != null) _view.imagesEnd();
                OwnDestroy();
            }
        }
    }
}
