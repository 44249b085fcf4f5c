/*
 * Shows one connected phone in the lobby as a name label, an OS-dependent icon and a loading
 * spinner. Animation clips switch it between a loading state and an icon state.
 */
using UnityEngine;

using PribeLor.SmartTvLobby.Gui;
using PribeLor.SmartTvLobby.Serializable;
using PribeLor.SmartTvLobby.PhoneControl;

using System.Text;

namespace PribeLor.SmartTvLobby.Lobby
{

    public class LobbyPhoneGUI : MonoBehaviour
    {
        
        const int TEXT_LENGTH = 8;
        const string TEXT_END = "..";
        
        const float ICON_COORD_Y_ANDROID = 0.2535f;
        const float ICON_COORD_Y_IOS = 0.293f;

        public DrawTextureWithTexCoords icon;
        public Label text;
        public DrawTextureWithTexCoords loading;
        public AnimationClip animLoading;
        public AnimationClip animIcon;

        public void Init(DeviceHolder device)
        {
            // Android devices are labelled by model and all other devices by name.
            var name = device.os == "Android" ? device.model : device.name;
            byte[] array = Encoding.Default.GetBytes(name);
			// The limit counts bytes in the default encoding, not characters. For example,
			// "GalaxyS10Plus" is 13 bytes in a single-byte encoding, so it becomes "GalaxyS1..".
			text.text = array.Length <= TEXT_LENGTH ? name : Encoding.Default.GetString(array, 0, TEXT_LENGTH) + TEXT_END;
            // Picks the vertical texture offset for the Android or the iOS glyph in the icon
            // texture. Any OS other than "Android" gets the iOS offset.
            icon.texCoords.y = device.os == "Android" ? ICON_COORD_Y_ANDROID : ICON_COORD_Y_IOS;
            gameObject.SetActive(true);
        }

        public void PlayLoading()
        {
            loading.enabled = true;
            icon.enabled = false;
            text.enabled = false;
            // Plays the clip by name on the legacy Animation component, so that component must
            // contain the clip.
            animation.Play(animLoading.name);
        }

        public void ShowIcon()
        {
            loading.enabled = false;
            icon.enabled = true;
            text.enabled = true;
        }

        public void PlayIcon()
        {
            ShowIcon();
            animation.Play(animIcon.name);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
