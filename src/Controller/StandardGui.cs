/*
 * Draws seven on-screen buttons that stand in for the remote: each press goes to the same core
 * calls as the remote's keys. The arrows go to Control with a direction, Enter to NextView, Back
 * to PreviousView and Exec to Exec.
 */
using PribeLor.SmartTvLobby.Settings;
using UnityEngine;

namespace PribeLor.SmartTvLobby.Controller {
    /// <summary>
    /// On-screen controller: buttons that act as the remote's arrows, Enter, Back and Exec.
    /// </summary>
    public class StandardGui : BaseGui {

        public Rect up, down, left, right, enter, back, exec;

        internal override void Show() {
            // Unity's GUI.Button gives true only when a click on its rect completes, so each press
            // makes one core call.
            if(GUI.Button(up, "Up", style)) core.Control(Direction.Up);
            if(GUI.Button(down, "Down", style)) core.Control(Direction.Down);
            if(GUI.Button(left, "Left", style)) core.Control(Direction.Left);
            if(GUI.Button(right, "Right", style)) core.Control(Direction.Right);
            if(GUI.Button(enter, "Enter", style)) core.NextView();
            if(GUI.Button(back, "Back", style)) core.PreviousView();
            if(GUI.Button(exec, "Exec", style)) core.Exec();
        }

    }
}
