/*
 * Base for IMGUI drawers. On each OnGUI it scales the GUI about the top-left by the aspect's
 * GUIScale, read once at Start, then sets the draw depth and calls the subclass's Show.
 */
using PribeLor.SmartTvLobby.Settings;
using UnityEngine;

namespace PribeLor.SmartTvLobby.Controller {
    [ExecuteInEditMode]
    public abstract class BaseGui : BaseInput {

        public ScreenAspect aspect;

        public int depth;

        public GUIStyle style;
        
        private Vector2 scale = Vector2.one;

        private void Start() {
            if(aspect) {
                scale = aspect.GUIScale;
            }
        }

        internal virtual void OnGUI() {
            GUIUtility.ScaleAroundPivot(scale, Vector2.zero);
            GUI.depth = depth;
            Show();
        }

        internal abstract void Show();

    }
}
