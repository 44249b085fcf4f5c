/*
 * Draws an IMGUI button and passes a click to buttonEvent when one is set.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Gui {
    public class Button : BaseAction {

        public ButtonEvent buttonEvent;

        public string text;

        public GUIStyle style;

        public string buttonName;

        internal override void Show() {
            if(GUI.Button(position, text, style) && buttonEvent != null) {
                buttonEvent.Click();
            }
        }

    }
}
