/*
 * Handles the lobby menu buttons. Based on the current panel and the clicked button's name, it
 * switches panels through the lobby view manager, either by moving left or right or by calling a
 * panel-specific transition.
 */
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.Settings;

namespace PribeLor.SmartTvLobby.Gui {
    public class MenuButtonEvent : ButtonEvent {

        public Button button;

        private LobbyView _manager;

        private void Start() {
            _manager = Core.ins.GetViewManager<LobbyView>(ViewLayer.Lobby);
        }

        public override void Click() {
            base.Click();
            // Names that do not fit the current panel, including a click on that panel's own
            // button, do nothing.
            if(_manager.lobbyView == LobbyMenuId.Connect) {
                if(button.buttonName == "Game") {
                    _manager.ConnectToGame();
                    Core.ins.PlayAudio(AudioName.Focus);
                }else if(button.buttonName == "Member") {
                    _manager.Control(Direction.Left);
                }
            }else if(_manager.lobbyView == LobbyMenuId.Member) {
                if(button.buttonName == "Game") {
                    _manager.Control(Direction.Left);
                }else if(button.buttonName == "Connect") {
                    _manager.Control(Direction.Right);
                }
            }else if(_manager.lobbyView == LobbyMenuId.Game) {
                if(button.buttonName == "Member") {
                    // Same rule as a rightward drag in TouchController: ids 3, 7 and 11 use
                    // Direction.Right, and every other id uses TouchGameToMember.
                    if(_manager.billboardId != 3 && _manager.billboardId != 7 && _manager.billboardId != 11) {
                        _manager.lobbyBillboards.TouchGameToMember();
                    }else{
                        _manager.Control(Direction.Right);
                    }
                }else if(button.buttonName == "Connect") {
                    // Going from Game to Connect sets the panel directly and runs both
                    // transitions, without a Control step.
                    _manager.lobbyView = LobbyMenuId.Connect;
                    _manager.lobbyMenu.GameToConnect();
                    _manager.lobbyBillboards.GameToConnect();
                }
            }
        }

    }
}
