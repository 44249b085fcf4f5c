/*
 * Draws image at imagePosition inside a group at position, so its coordinates are relative to the
 * group and anything outside the group is clipped.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Gui {
    public class DrawTextureCulling : BaseAction {

        public Texture image;

        public Rect imagePosition;

        internal override void Show() {
            GUI.BeginGroup(position);
            if(image) {
                GUI.DrawTexture(imagePosition, image);
            }
            GUI.EndGroup();
        }

    }
}
