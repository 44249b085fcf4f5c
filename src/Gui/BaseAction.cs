/*
 * Base for every IMGUI element here. Each OnGUI applies the shared Manager's scale about the
 * top-left, then the element's depth and tint, then its own scale and rotation about its center,
 * and finally calls Show, which subclasses override to draw. A Manager must be assigned, in edit
 * mode as well.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Gui {
    [ExecuteInEditMode]
    public abstract class BaseAction : MonoBehaviour {

        public Manager manager;

        public Rect position;

        public int depth;

        public float angle;

        public Color color = Color.white;
        public Vector2 scale = Vector2.one;

        internal virtual void OnGUI() {
            GUIUtility.ScaleAroundPivot(manager.scale, Vector2.zero);
            GUI.depth = depth;
            GUI.color = color;
            
            // The element's own scale is applied around its center, after the global scale, so the
            // center is mapped through the current matrix as for the rotation below.
            if(scale != Vector2.one) {
                GUIUtility.ScaleAroundPivot(scale,
                                            new Vector2(position.center.x * GUI.matrix.m00 + GUI.matrix.m03,
                                                        position.center.y * GUI.matrix.m11 + GUI.matrix.m13));
            }

            // The pivot is position.center mapped through the matrix's scale and translation
            // terms; for example, with m00 at 2 and m03 at 0, a center x of 100 becomes 200.
            if(angle != 0) {
                GUIUtility.RotateAroundPivot(angle,
                                             new Vector2(position.center.x * GUI.matrix.m00 +
                                                         GUI.matrix.m03,
                                                         position.center.y * GUI.matrix.m11 +
                                                         GUI.matrix.m13)
                                            );
            }

            Show();
        }

        internal virtual void Show() {}

    }
}
