/*
 * PlayIcon starts the play clip and Disable switches to the end clip, each by clip name on the
 * animation component.
 */
using UnityEngine;
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.Settings;
using PribeLor.SmartTvLobby.Gui;

namespace PribeLor.SmartTvLobby.AnimEvent{
	public class LoadingIconGui : AnimEvent {
		public AnimationClip play, end;

		public void Disable(){
			animation.Play(end.name);
		}


		void PlayIcon() {
			animation.Play(play.name);
		}
	}
}
