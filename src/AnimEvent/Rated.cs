/*
 * Shows a star rating: the first `rated` stars play their animation and their empty outlines are
 * hidden, while the rest keep the outline. AddStar and CutStar move that boundary by one star and
 * stop at the array ends. `starEmpty` must be at least as long as `star`.
 */
using PribeLor.SmartTvLobby.Gui;
using UnityEngine;

namespace PribeLor.SmartTvLobby.AnimEvent {
    public class Rated : WheelRollGui {

        public DrawTextureWithTexCoords[] star;

        public DrawTextureWithTexCoords[] starEmpty;

        public int rated = 3;

        internal override void Awake() {
            base.Awake();
            for(int i = 0; i < star.Length; i++) {
                starEmpty[i].enabled = (i >= rated);
                if(i < rated) {
                    Playback(star[i].animation);
                }
            }
        }

        public void AddStar() {
            if(rated >= star.Length) return;
            // `rated` is used as the index before it is incremented, so with rated 2 the third
            // star (index 2) is the one shown.
            Playback(star[rated].animation);
            starEmpty[rated].enabled = false;
            rated++;
        }

        public void CutStar() {
            if(rated == 0) return;
            rated--;
            Backwind(star[rated].animation);
            starEmpty[rated].enabled = true;
        }

    }
}
