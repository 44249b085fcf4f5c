/*
 * Draws image into position, fitted as scaleMode says; nothing is drawn while image is unset.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Gui {
	public class DrawTexture : BaseAction {
			
        public Texture image;

        public ScaleMode scaleMode;

        internal override void Show() {
            if(image) {
                GUI.DrawTexture(position, image, scaleMode);
            }
        }
		
	}
}
