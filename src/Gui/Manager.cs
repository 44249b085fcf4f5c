/*
 * Holds settings shared by GUI elements. BaseAction reads scale, which Awake takes from the
 * aspect's GUIScale; without an aspect, scale stays at one and the GUI draws unscaled.
 */
using PribeLor.SmartTvLobby.Settings;
using UnityEngine;

namespace PribeLor.SmartTvLobby.Gui {
    [ExecuteInEditMode]
    public class Manager : MonoBehaviour {

        public ScreenAspect aspect;

        public Texture positionImage;

        public bool showPositionImage;
        
        public Color positionImageColor = Color.white;

        [HideInInspector]
        public Vector2 scale = Vector2.one;

        private void Awake() {
            if(aspect) {
                scale = aspect.GUIScale;
            }
        }

    }
}
