/*
 * Manages the lobby's row of phone slots, where slot indices match the keys of Entry.ins.devices.
 * On start it shows the phones already connected, or only an animated search message when none
 * are. ShowDevice runs a join sequence: it hides the search text, plays a "got phone" message and
 * shows a spinner. After a random delay it switches the slot to its icon.
 */
using UnityEngine;

using PribeLor.SmartTvLobby.Gui;
using PribeLor.SmartTvLobby.Serializable;
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.PhoneControl;

namespace PribeLor.SmartTvLobby.Lobby
{

    public class LobbyPhonesGUI : MonoBehaviour
    {
        public const string OS_ANDROID = "Android";

        public Label textGetPhone;
        public Label textSearchPhone;
        public LobbyPhoneGUI[] icons;

        public float loadingMin = 1f;
        public float loadingMax = 2f;

        private void Awake()
        {
            // Both labels start fully transparent, so only the text whose animation is played
            // becomes visible.
            textGetPhone.color.a = 0f;
            textSearchPhone.color.a = 0f;
        }
        
        // Use this for initialization
        void Start()
        {
            textSearchPhone.text = Core.ins.configs.languages.lobbySearchPhone;

            //如果還沒有手機加入就只播放搜尋文字 並隱藏所有圖示
            if (Entry.ins.devices.Count == 0) {

                for (int i = 0; i < icons.Length; i++) {
                    icons[i].gameObject.SetActive(false);
                }
                textSearchPhone.animation.Play();

                return;
            }

			//將已經加入的手機顯示出來 並顯示名稱
			for (int i = 0; i < icons.Length; i++) {
				// Slots with no device entry are hidden. Device keys at or above icons.Length are
				// never shown.
				if(Entry.ins.devices.ContainsKey(i)){
					icons[i].Init(Entry.ins.devices[i]);
                    icons[i].ShowIcon();
                } else {
                    icons[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// id indexes icons directly, so it must be between 0 and icons.Length - 1.
        /// </summary>
        public void ShowDevice(int id, DeviceHolder device)
        {
            //隱藏文字
            textSearchPhone.animation.Stop();
            // Stopping the animation alone could leave the search text partly visible, so its
            // alpha is also reset to zero.
            textSearchPhone.color.a = 0f;

            //模擬加入動畫效果
            textGetPhone.text = string.Format(Core.ins.configs.languages.lobbyGetPhone,
                device.os == OS_ANDROID ? device.model : device.name);
            textGetPhone.animation.Play();

            //顯示圖示 先轉圈然後出現手機名稱
            icons[id].Init(device);
            icons[id].PlayLoading();
            // Invoke calls PlayIcon by name after a delay; with the defaults this is between 1 and
            // 2 seconds.
            icons[id].Invoke("PlayIcon", Random.Range(loadingMin, loadingMax));
        }

        public void HideDevice(int id)
        {
            icons[id].Hide();
        }
    }
}
