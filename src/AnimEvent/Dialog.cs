/*
 * A WheelRollGui dialog with two button layouts. Start sets the OK and Cancel labels. SetContent
 * writes the title and content, then shows the A/B pair only for Confirm and the lone A2 button
 * only for Alert.
 */
using PribeLor.SmartTvLobby.Gui;
using PribeLor.SmartTvLobby.Settings;
using UnityEngine;

namespace PribeLor.SmartTvLobby.AnimEvent
{
    public class Dialog : WheelRollGui
    {
        public Label buttonA;
        public Label buttonA2;
        public Label buttonB;
        public DrawTextureWithTexCoords buttonAIcon;
        public DrawTextureWithTexCoords buttonAIcon2;
        public DrawTextureWithTexCoords buttonBIcon;

        public DialogType type = DialogType.Confirm;

        private void Start()
        {
            buttonA.text = buttonA2.text = Languages.dialogButtonOkey;
            buttonB.text = Languages.dialogButtonCancel;
        }

        public void SetContent(DialogInfo info)
        {
            SetText(new string[] { info.title, info.content });
            // Any DialogType other than Confirm or Alert hides all six button parts; type still
            // records it.
            buttonBIcon.enabled = buttonAIcon.enabled = buttonB.enabled = buttonA.enabled = info.type == DialogType.Confirm;
            buttonAIcon2.enabled = buttonA2.enabled = info.type == DialogType.Alert;

            type = info.type;
        }
    }
}
