/*
 * Maps the keys received through `Entry` to lobby commands each frame. Arrows steer the current
 * view, enter and back step the views forward and backward, and exec runs the current action.
 */
using PribeLor.SmartTvLobby.PhoneControl;
using PribeLor.SmartTvLobby.Settings;

namespace PribeLor.SmartTvLobby.Controller {
    public class StandardApp : BaseInput {

        private void Update() {
            // The else-if chain handles at most one key per frame; if two keys arrive together,
            // the earlier branch wins.
            if(Entry.ins.GetKeyDown(RecvKeyCode.KeyUp)) {
                core.Control(Direction.Up);
            }
            else if(Entry.ins.GetKeyDown(RecvKeyCode.KeyDown)) {
                core.Control(Direction.Down);
            }
            else if(Entry.ins.GetKeyDown(RecvKeyCode.KeyLeft)) {
                core.Control(Direction.Left);
            }
            else if(Entry.ins.GetKeyDown(RecvKeyCode.KeyRight)) {
                core.Control(Direction.Right);
            }
            else if(Entry.ins.GetKeyDown(RecvKeyCode.KeyEnter)) {
                core.NextView();
            }
            else if(Entry.ins.GetKeyDown(RecvKeyCode.KeyBack)) {
                core.PreviousView();
            }
            else if(Entry.ins.GetKeyDown(RecvKeyCode.KeyExec)) {
                core.Exec();
            }
        }

    }
}
