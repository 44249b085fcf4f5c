/*
 * Draws the part of image selected by texCoords in UV units; WheelRollGui scrolls its wheels by
 * changing texCoords.y.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Gui {
    public class DrawTextureWithTexCoords : BaseAction {

        public Texture image;

        public Rect texCoords;

        internal override void Show() {
            if(image) {
                GUI.DrawTextureWithTexCoords(position, image, texCoords);
            }
        }

    }
}
