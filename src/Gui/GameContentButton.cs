/*
 * Draws a background image and two labels inside a group at position, so the label rectangles are
 * relative to the image. It does not react to clicks.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Gui {
    public class GameContentButton : BaseAction {

        public Texture image;

        public string text1, text2;

        public Rect textPosition1, textPosition2;

        public GUIStyle style;

        internal override void Show() {
            GUI.DrawTexture(position, image);
            GUI.BeginGroup(position);
            GUI.Label(textPosition1, text1, style);
            GUI.Label(textPosition2, text2, style);
            GUI.EndGroup();
        }

    }
}
