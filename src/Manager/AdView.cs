using UnityEngine;
using PribeLor.SmartTvLobby.Loading;
using System.Collections.Generic;
using PribeLor.SmartTvLobby.Settings;
using PribeLor.SmartTvLobby.AnimEvent;
using PribeLor.SmartTvLobby.Serializable;
using PribeLor.SmartTvLobby.PhoneControl;

namespace PribeLor.SmartTvLobby.Manager
{
    /// <summary>
    /// Shows a billboard's images as a slideshow, then jumps to the page its data names.
    /// </summary>
    public class AdView : View
    {
        public delegate void AdsImagesEnd();
        public AdView.AdsImagesEnd imagesEnd;
        private int adIdx;
        private AdBillboardData adData;
        private Dictionary<int, UnityEngine.Texture> images = new Dictionary<int, UnityEngine.Texture>();
        private int currentImageIdx;
        private AdsImages adsImages;

        public override void StartView()
        {
            // Index and list reset for each start, since the view object is reused between shows.
            currentImageIdx = 0;
            ShowLoading();
            this.images.Clear();
            // An empty billboard skips the slideshow and jumps at once.
            if (this.adData.detailList.Count == 0)
            {
                this.HideLoading();
                this.JumpPage();
            }
            else
            {
                for (int i = 0; i < this.adData.detailList.Count; i++)
                {
                    // Version -1 keeps these images out of the local cache. The index i goes along
                    // as an argument, so LoadAdImagesEnd keeps the list's order whatever the arrival.
                    ResourseManager.ins.loadImg(ImageType.AdList, this.adIdx.ToString(), -1, this.adData.detailList[i], new ResourseManager.LoadedImgCB(this.LoadAdImagesEnd), false, i, i);
                }
            }
        }

        public override void Next()
        {
            // Input is ignored during a transition so the index cannot move ahead of what is
            // shown, and before the slideshow exists there is nothing to step through.
            if (!this.adsImages || this.adsImages.animation.isPlaying)
            {
                return;
            }
            this.NextImage();
        }

        public override void Previous()
        {
            if (this.adsImages && this.adsImages.animation.isPlaying)
            {
                return;
            }
            if (this.adsImages) this.adsImages.End();
            this.core.ToView(this.previousView);
        }

        public override void Control(Direction direction)
        {
            // adsImages exists only once every image has loaded, so input before then is dropped.
            if (!this.adsImages)
            {
                return;
            }
            if (this.adsImages.animation.isPlaying)
            {
                return;
            }
            if (direction == Direction.Left || direction == Direction.Up)
            {
                this.currentImageIdx--;
                // Going back past the first image leaves the ad for the previous view.
                if (this.currentImageIdx < 0)
                {
                    this.Previous();
                }
                else
                {
                    this.adsImages.Next(this.images[this.currentImageIdx]);
                }
            }
            else if (direction == Direction.Right || direction == Direction.Down)
            {
                this.Next();
            }
        }

        public override void SetInts(int[] ints)
        {
            // adData is only set when the current view holds control. With any other target, adData
            // keeps whatever it held before, and StartView reads it directly.
            if (this.core.controlTarget == ControlTarget.CurrentView)
            {
                this.adIdx = ints[0];
                this.adData = WebData.adBillboardData[ints[0]];
                // The billboard data decides where the ad leads once it ends.
                this.nextView = this.adData.jumpPage;
            }
        }

        public override void SetBool(params bool[] bools)
        {
            // A true first flag goes back instead of showing the ad.
            if (bools[0])
            {
                this.core.ToView(this.previousView);
            }
        }

        public void LeaveRemove()
        {
            if (this.adsImages)
            {
                UnityEngine.Object.Destroy(this.adsImages.gameObject);
            }
        }

        private void NextImage()
        {
            this.currentImageIdx++;
            // Always true after the increment: any forward step clears the lobby remnants kept
            // behind the ad.
            if (this.currentImageIdx > 0)
            {
                this.core.GetViewManager<LobbyView>(ViewLayer.Lobby).LeaveLobbyRemove();
            }
            // Stepping past the last image ends the slideshow.
            if (this.currentImageIdx == this.images.Count)
            {
                this.JumpPage();
            }
            else
            {
                this.adsImages.Next(this.images[this.currentImageIdx]);
            }
        }

        private void JumpPage()
        {
            this.LeaveRemove();
            // Static ads return to the lobby, recommended-game ads open that game's overview, and
            // any others go to jumpPage.
            if (this.adData.type == AdBillboardType.StaticRes)
            {
                this.core.ToView(ViewLayer.Lobby);
            }
            else if (this.adData.type == AdBillboardType.RecommendGame)
            {
                this.core.ToView(ViewLayer.GameOverview, new string[]
				{
					this.adData.gameId
				});
            }
            else
            {
                if (this.nextView == ViewLayer.Lobby)
                {
                    // The lobby menu is set before switching so the lobby opens on the menu the ad
                    // names.
                    this.core.GetViewManager<LobbyView>(ViewLayer.Lobby).lobbyView = this.adData.lobbyMenu;
                }
                this.core.ToView(this.nextView);
            }
            if (!this.core.networkAvilable)
            {
                // Shown after the jump so the toast appears over the page the ad led to.
                ModuleUtility.ins.CustomToast(Languages.toastNetworkDisconnectAd, 3000);
            }
        }

        private void LoadAdImagesEnd(UnityEngine.Texture image, params object[] args)
        {
            this.images[(int)args[0]] = image;
            // Waits until every request has reported, failures included, so no slideshow starts on
            // a partial set.
            if (this.images.Count == this.adData.detailList.Count)
            {
                // A single failed image cancels the whole slideshow with an alert.
                if (this.images.ContainsValue(null))
                {
                    this.core.ShowDialog(Languages.dialogErrorTitle, Languages.dialogAdImageLoadError, DialogType.Alert);
                }
                else
                {
                    this.adsImages = this.InstantiateAnimEvent<AdsImages>(PrefabNames.GetPrefab(PrefabNames.adsImages));
                    this.adsImages.Next(this.images[this.currentImageIdx]);
                }
                this.HideLoading();
            }
        }
    }
}
