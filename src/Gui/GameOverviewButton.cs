/*
 * A Home screen game tile. It draws the current image, catches clicks with an invisible button,
 * then draws its text and image overlays in a group at its position, tinted by contentColor. Focus
 * swaps the tint and image between their focus and normal values, and SetColor sets one color for
 * both states.
 */
using PribeLor.SmartTvLobby.Controller;
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.Serializable;
using PribeLor.SmartTvLobby.Settings;
using UnityEngine;
using ViewLayer = PribeLor.SmartTvLobby.Settings.ViewLayer;

namespace PribeLor.SmartTvLobby.Gui {
    public class GameOverviewButton : BaseAction {

        public GameButtonType type;

        public Texture normalImage, focusImage;

        public Color focusColor;

        public GameOverviewButtonText[] text;
        public GameOverviewButtonImage[] images;

        public Texture image;

        public Color contentColor = Color.white;

        /// <summary>
        /// Unfocused tint, taken from color at Awake so that Focus(false) can restore it.
        /// </summary>
        private Color nativeColor;

        private void Awake() {
            nativeColor = color;
        }

        internal override void Show() {
            GUI.DrawTexture(position, image);

            // An invisible button over the image catches clicks. They count only when
            // `controlTarget` is CurrentView. A click disables touch control, focuses this type on
            // Home and advances it.
            if(GUI.Button(position, string.Empty, GUIStyle.none)) {
                if(Core.ins.controlTarget != ControlTarget.CurrentView) return;
                
                TouchController.ins.touchCanControl = false;
                Debug.Log("Touch Button: " + type);
                HomeView view = Core.ins.GetViewManager<HomeView>(ViewLayer.Home);
                view.viewObj.FocusButtonWithButtonType(type);
                view.Next();
            }

            GUI.BeginGroup(position);
            // GUI.color changes only here, so the overlays use contentColor while the image and
            // invisible button above keep the element's color.
            GUI.color = contentColor;
            for(int i = 0; i < text.Length; i++) {
                GUI.Label(text[i].position, text[i].text, text[i].style);
            }
            
            for(int i = 0; i < images.Length; i++){
                GUI.DrawTexture(images[i].position, images[i].image);
            }
            GUI.EndGroup();
        }

        public void Focus(bool isFocus) {
            color = isFocus ? focusColor : nativeColor;
            image = isFocus ? focusImage : normalImage;
        }

        public void SetColor(Color color) {
            // After this call Focus changes only the image, since the focused and unfocused tints
            // are equal.
            nativeColor = focusColor = this.color = color;
        }

    }
}
