/*
 * Draws text at position with style; it is a plain label with no click handling.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Gui {
    public class Label : BaseAction {

        public string text;

        public GUIStyle style;

        internal override void Show() {
            GUI.Label(position, text, style);
        }

    }
}
