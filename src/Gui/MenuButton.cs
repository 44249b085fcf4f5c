/*
 * A Button whose clickable area is the linked label's position instead of its own.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Gui {
    public class MenuButton : Button {

        public Label label;

        internal override void Show() {
            if(GUI.Button(label.position, text, style) && buttonEvent != null) {
                buttonEvent.Click();
            }
        }

    }
}
