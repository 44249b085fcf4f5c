/*
 * Steps through a series of welcome screens, with idxForWelcome mapping each step to a welcome
 * prefab and text entry. Previous and Connected fade out the current screen and set targetStep.
 * ToTargetStep then shows that step, goes to nextView past the end, or goes to previousView below
 * zero. Connected also sets the lobby to open its game menu.
 */
using UnityEngine;

using PribeLor.SmartTvLobby.Settings;
using PribeLor.SmartTvLobby.PhoneControl;

namespace PribeLor.SmartTvLobby.Manager
{
    public class ConnectView : Welcome
    {
        public int[] idxForWelcome;

        int CurrentStepForWelcome {
            get { return idxForWelcome[currentStep]; }
        }

        public override void StartView()
        {
            currentStep = 0;
            targetStep = 0;
            ShowTargetStep();
        }

        public override void Previous()
        {
            // Ignored during a fade, so repeated presses cannot lower targetStep more than once
            // per screen.
            if (_view.animation.isPlaying)
                return;

            _view.FadeOut();
            targetStep = currentStep - 1;
        }

        public override void ToTargetStep()
        {
            if (targetStep >= idxForWelcome.Length)
            {
                core.ToView(nextView);
                return;
            }

            if (targetStep < 0)
            {
                core.ToView(previousView);
                return;
            }
            
            currentStep = targetStep;
            ShowTargetStep();
        }

        public void Connected()
        {
            // -1 sends ToTargetStep to previousView, after the lobby has been set to open the game
            // menu.
            targetStep = -1;
			LobbyView lv = core.GetViewManager<LobbyView>(ViewLayer.Lobby);
			lv.lobbyView = LobbyMenuId.Game;
            _view.FadeOut ();
        }

        void ShowTargetStep()
        {
            // Creates a new screen each step. For example, with idxForWelcome {0, 2}, the steps
            // show welcome prefab and text 0, then 2.
            _view = InstantiateAnimEvent<AnimEvent.Welcome> (PrefabNames.GetPrefab(PrefabNames.welcome[CurrentStepForWelcome]));
            _view.SetText(Languages.welcome[CurrentStepForWelcome].text);
            UpdateQRCode();
            SetTvName();
        }

        public void ReLoadConnect()
        {
            // The QR code table is cleared before UpdateQRCode runs again.
            ModuleUtility.ins.ClearQRcodeTable();
            UpdateQRCode();
        }
    }	
}
