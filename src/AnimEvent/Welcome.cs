/*
 * Drives the welcome screen. FadeOut plays the fade clip with a click sound, and destroying the
 * object makes the Welcome view manager move to its target step. ShowQRCode offers the QR code of
 * the first free device slot, or a no-QR message when every slot is taken. SetTvName shows the
 * machine info, cut to a set length.
 */
using PribeLor.SmartTvLobby.Gui;
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.PhoneControl;
using PribeLor.SmartTvLobby.Settings;
using UnityEngine;

namespace PribeLor.SmartTvLobby.AnimEvent {
    public class Welcome : AnimEvent {

        private const string TVNAME_END = "..";

        public AnimationClip fadeOut;

        public MeshRenderer qrCode;

        public Label noQrCode;

        public TextMesh tvName;

        /// <summary>
        /// Maximum number of machine-info characters kept before the ".." suffix is appended.
        /// </summary>
        public int tvNameLength;

        public Label[] text;

        public void FadeOut() {
            animation.Play(fadeOut.name);
            core.PlayAudio(AudioName.Click);
        }

        /// <summary>
        /// Destroying the object triggers OnDestroy, which moves the Welcome view on to its target
        /// step.
        /// </summary>
        private void FadeOutEnd() {
            OwnDestroy();
        }

        private void OnDestroy() {
            ((Manager.Welcome) view).ToTargetStep();
        }

        private void OnApplicationQuit() {
            core.applicationQuit = true;
        }

        /// <summary>
        /// Copies as many strings as are given, so the `text` labels must be at least that many.
        /// </summary>
        public void SetText(string[] text) {
            for(int i = 0; i < text.Length; i++) {
                this.text[i].text = text[i];
            }
        }
        
        public void ShowQRCode() {
            if(!qrCode) return;
            
            // When the device count reaches MAX_DEVICE_COUNT, no slot is free: the QR code is
            // hidden and the no-QR label, if set, shows the localized text.
            if(Entry.ins.devices.Count >= Entry.MAX_DEVICE_COUNT) {
                qrCode.gameObject.SetActive(false);

                if(noQrCode) {
                    Debug.Log("this.noQrCode58:" + Entry.ins.devices.Count + "+" + Entry.MAX_DEVICE_COUNT);
                    noQrCode.text = core.configs.languages.lobbyNoQRCode;
                    noQrCode.gameObject.SetActive(true);
                }

                return;
            }

            // Picks the lowest slot index not in `devices` and shows that slot's QR texture; for
            // example, with slots 0 and 2 taken, slot 1's code is shown.
            for(int i = 0; i < Entry.MAX_DEVICE_COUNT; i++) {
                if(Entry.ins.devices.ContainsKey(i)) continue;
                qrCode.material.mainTexture = ModuleUtility.ins.GetDevQREncode(i);
                Debug.Log("qrCode.gameObject.SetActive(true):" + Entry.ins.devices.Count + "+" + Entry.MAX_DEVICE_COUNT);
                qrCode.gameObject.SetActive(true);
                
                
                if(noQrCode) {
                    Debug.Log("this.noQrCode71:" + Entry.ins.devices.Count + "+" + Entry.MAX_DEVICE_COUNT);
                    noQrCode.gameObject.SetActive(false);
                }
                
                break;
            }
        }

        //刷新编号
        public void SetTvName() {
            if(!tvName) return;
            string str = ModuleUtility.ins.CheckMachineInfo();
            // Example: with tvNameLength 6 and info "ABCDEFGH", the label shows "ABCDEF..", which
            // is eight characters.
            if(str.Length > tvNameLength) {
                str = str.Substring(0, tvNameLength) + TVNAME_END;
            }
            tvName.text = str;
        }
        
    }
}
