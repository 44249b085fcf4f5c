/*
 * Shows a billboard ad as a slideshow. SetInts selects the ad entry. StartView requests every
 * image at once, and LoadAdImagesEnd collects them by index; when all have arrived it builds the
 * AdsImages slideshow, or shows an error dialog if any failed. Moving past the last image calls
 * JumpPage, which routes by ad type. Moving back before the first image returns to previousView.
 * Input is ignored while the slideshow's animation plays.
 */
using UnityEngine;
using PribeLor.SmartTvLobby.Loading;
using System.Collections.Generic;
using PribeLor.SmartTvLobby.Settings;
using PribeLor.SmartTvLobby.AnimEvent;
using PribeLor.SmartTvLobby.Serializable;
using PribeLor.SmartTvLobby.PhoneControl;

namespace PribeLor.SmartTvLobby.Manager
{
    public class AdView : View
    {
        public delegate void AdsImagesEnd();
        public AdsImagesEnd imagesEnd;
        private int adIdx;
        private AdBillboardData adData;
        /// <summary>
        /// Keyed by position in detailList, not by arrival order. A null value marks a failed load.
        /// </summary>
        private Dictionary<int, Texture> images = new Dictionary<int, Texture>();
        private int currentImageIdx;
        private AdsImages adsImages;

        public override void StartView()
        {
            currentImageIdx = 0;
            ShowLoading();
            // Cleared on every start so that images from a previous ad do not count toward the
            // completion check.
            images.Clear();
            if (adData.detailList.Count == 0)
            {
                HideLoading();
                // With no images, the view goes straight to the ad's destination.
                JumpPage();
            }
            else
            {
                for (int i = 0; i < adData.detailList.Count; i++)
                {
                    // Version -1 keeps these images out of the local cache. The index i goes along
                    // as an argument, so LoadAdImagesEnd keeps the list's order whatever the arrival.
                    ResourseManager.ins.loadImg(ImageType.AdList, adIdx.ToString(), -1, adData.detailList[i], LoadAdImagesEnd, false, i, i);
                }
            }
        }

        public override void Next()
        {
            // Input is ignored during a transition so the index cannot move ahead of what is
            // shown, and before the slideshow exists there is nothing to step through.
            if (!adsImages || adsImages.animation.isPlaying)
            {
                return;
            }
            NextImage();
        }

        public override void Previous()
        {
            if (adsImages && adsImages.animation.isPlaying)
            {
                return;
            }
            if (adsImages) adsImages.End();
            core.ToView(previousView);
        }

        public override void Control(Direction direction)
        {
            if (!adsImages)
            {
                return;
            }
            if (adsImages.animation.isPlaying)
            {
                return;
            }
            if (direction == Direction.Left || direction == Direction.Up)
            {
                // For example, at index 0 a Left press makes the index -1 and leaves the view,
                // while at index 2 it shows images[1].
                currentImageIdx--;
                if (currentImageIdx < 0)
                {
                    Previous();
                }
                else
                {
                    adsImages.Next(images[currentImageIdx]);
                }
            }
            else if (direction == Direction.Right || direction == Direction.Down)
            {
                Next();
            }
        }

        public override void SetInts(int[] ints)
        {
            // adData is only set when the current view holds control. With any other target, adData
            // keeps whatever it held before, and StartView reads it directly.
            if (core.controlTarget == ControlTarget.CurrentView)
            {
                adIdx = ints[0];
                adData = WebData.adBillboardData[ints[0]];
                // The selected entry decides where the slideshow leads after its last image.
                nextView = adData.jumpPage;
            }
        }

        public override void SetBool(params bool[] bools)
        {
            // A true value leaves at once, without ending the slideshow the way Previous does.
            if (bools[0])
            {
                core.ToView(previousView);
            }
        }

        public void LeaveRemove()
        {
            if (adsImages)
            {
                Destroy(adsImages.gameObject);
            }
        }

        private void NextImage()
        {
            currentImageIdx++;
            if (currentImageIdx > 0)
            {
                core.GetViewManager<LobbyView>(ViewLayer.Lobby).LeaveLobbyRemove();
            }
            // With 3 images, indices 0 to 2 are shown, and reaching 3 ends the slideshow.
            if (currentImageIdx == images.Count)
            {
                JumpPage();
            }
            else
            {
                adsImages.Next(images[currentImageIdx]);
            }
        }

        private void JumpPage()
        {
            // The slideshow object is destroyed before the view is switched.
            LeaveRemove();
            if (adData.type == AdBillboardType.StaticRes)
            {
                core.ToView(ViewLayer.Lobby);
            }
            else if (adData.type == AdBillboardType.RecommendGame)
            {
                core.ToView(ViewLayer.GameOverview, new string[] { adData.gameId });
            }
            else
            {
                if (nextView == ViewLayer.Lobby)
                {
                    // The lobby is told which menu to open only when the ad leads to the lobby.
                    core.GetViewManager<LobbyView>(ViewLayer.Lobby).lobbyView = adData.lobbyMenu;
                }
                core.ToView(nextView);
            }
            // Navigation goes ahead regardless of the network; when offline, it also shows a toast
            // for 3000 ms.
            if (!core.networkAvilable)
            {
                ModuleUtility.ins.CustomToast(Languages.toastNetworkDisconnectAd, 3000);
            }
        }

        private void LoadAdImagesEnd(Texture image, params object[] args)
        {
            // args[0] is the index i that StartView passed with the request.
            images[(int)args[0]] = image;
            // Completion is decided by count, so each index must report exactly once. With 4
            // images, the slideshow starts on the fourth callback, whichever index that is.
            if (images.Count == adData.detailList.Count)
            {
                // One failed image blocks the whole slideshow. adsImages stays null, so Next and
                // Control do nothing, but Previous still works.
                if (images.ContainsValue(null))
                {
                    core.ShowDialog(Languages.dialogErrorTitle, Languages.dialogAdImageLoadError, DialogType.Alert);
                }
                else
                {
                    adsImages = InstantiateAnimEvent<AdsImages>(PrefabNames.GetPrefab(PrefabNames.adsImages));
                    // The index is still 0 here, because StartView reset it and all navigation is
                    // blocked until adsImages exists.
                    adsImages.Next(images[currentImageIdx]);
                }
                HideLoading();
            }
        }
    }
}
