/*
 * Fills the recharge screen's account label with the current account or a not-logged-in text, or
 * with a no-device message, and enables the `backGui` controls when no one is logged in or no
 * device exists.
 */
using PribeLor.SmartTvLobby.Gui;
using PribeLor.SmartTvLobby.Manager;

namespace PribeLor.SmartTvLobby.AnimEvent {
    public class Recharge : WheelRollGui {

        public Label account;

        public BaseAction[] backGui;

        public void SetAccount() {
            account.text = Languages.rechargeAccountField + (core.isAlive ? core.currentAccount : Languages.notLoggedIn);
            ShowBack(!Core.ins.isAlive);
        }

        public void NoDeviceMessage() {
            account.text = Languages.rechargeNoDevice;
            ShowBack(true);
        }

        private void ShowBack(bool show) {
            for(int i = 0; i < backGui.Length; i++) {
                backGui[i].enabled = show;
            }
        }

    }
}
