/*
 * Keyboard counterpart of the phone mapping. Arrows, Return or keypad Enter, Escape, and Space or
 * X become Control, NextView, PreviousView and Exec. Any other key advances the view unless it is
 * listed in `controlKeys`.
 */
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.Serializable;
using PribeLor.SmartTvLobby.Settings;
using UnityEngine;

namespace PribeLor.SmartTvLobby.Controller {
    public class StandardKeyboard : BaseInput {

        public KeyCode[] controlKeys;

        private void Update() {
            // Keys are ignored while any finger touches the screen.
            if(Input.touchCount > 0) return;
            
            if(Input.GetKeyDown(KeyCode.UpArrow)) {
                core.Control(Direction.Up);
            }
            else if(Input.GetKeyDown(KeyCode.DownArrow)) {
                core.Control(Direction.Down);
            }
            else if(Input.GetKeyDown(KeyCode.LeftArrow)) {
                core.Control(Direction.Left);
            }
            else if(Input.GetKeyDown(KeyCode.RightArrow)) {
                core.Control(Direction.Right);
            }
            else if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) {
                core.NextView();
            }
            else if(Input.GetKeyDown(KeyCode.Escape)) {
                core.PreviousView();
            }
            else if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.X)) {
                core.Exec();
            }
            else if(Input.anyKeyDown) {
                foreach(KeyCode key in controlKeys) {
                    if(Input.GetKeyDown(key)) return;
                }
                core.NextView();
            }
        }

    }
}
