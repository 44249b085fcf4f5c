/*
 * Steps through the welcome pages, one prefab and one text per step, both indexed by currentStep.
 * Next and Previous fade the current page out and set targetStep. ToTargetStep then either leaves
 * for nextView or rebuilds the page at the target step by calling StartView again. If a phone is
 * already connected the whole sequence is skipped, and on the first layer a coroutine advances one
 * page when a phone connects.
 */
#region

using System.Collections;
using PribeLor.SmartTvLobby.Gui;
using PribeLor.SmartTvLobby.AnimEvent;
using PribeLor.SmartTvLobby.PhoneControl;
using PribeLor.SmartTvLobby.Settings;
using UnityEngine;
using KeyCode = UnityEngine.KeyCode;

#endregion

namespace PribeLor.SmartTvLobby.Manager {
	public class Welcome : View {
		/// <summary>
		/// Index into both PrefabNames.welcome and Languages.welcome, so the two arrays must line
		/// up.
		/// </summary>
		protected int currentStep;
		protected int targetStep;

		protected AnimEvent.Welcome _view;

		public override void StartView() {
			// A phone is already connected, so the pages are not shown.
			if (Entry.ins.devices.Count > 0) {
				core.ToView(nextView);
				return;
			}

			// Only the first welcome layer watches for a phone; StartView runs again on this same
			// component for each step, so the watcher of the step before is stopped first.
			if (core.currentView == ViewLayer.Welcome) {
				StopAllCoroutines();
				StartCoroutine("CheckDeviceConnect");
			}

			_view = InstantiateAnimEvent<AnimEvent.Welcome>(PrefabNames.GetPrefab(PrefabNames.welcome[currentStep]));
			_view.SetText(Languages.welcome[currentStep].text);

			core.canControl = true;

			UpdateQRCode();
			SetTvName();
		}

		public override void Next() {
			// Presses during an animation are ignored, so one fade cannot be started twice.
			if (_view.animation.isPlaying) return;
			_view.FadeOut();
			targetStep = currentStep + 1;
		}

		public override void Previous() {
			if (_view.animation.isPlaying) return;
			// On the first page, going back leaves this layer.
			if (currentStep == 0) {
				core.ToView(previousView);
			} else {
				_view.FadeOut();
				targetStep = currentStep - 1;
			}
		}

		public override void Control(Direction direction) {
			// Up and Left go back; Down and Right go forward.
			if (direction == Direction.Up || direction == Direction.Left) Previous();
			else if (direction == Direction.Down || direction == Direction.Right) Next();
		}

		public virtual void ToTargetStep() {
			// With three pages, moving forward from step 2 gives targetStep 3, which leaves the
			// sequence.
			if (targetStep >= PrefabNames.welcome.Length) {
				core.ToView(nextView);
			} else {
				currentStep = targetStep;
				StartView();
			}
		}

		public void UpdateQRCode() {
			if (_view) _view.ShowQRCode();
		}

		public void SetTvName() {
			if (_view) _view.SetTvName();
		}

		IEnumerator CheckDeviceConnect() {
			Debug.Log("CheckDeviceConnect");
			while (true) {
				// Waits for the animation to finish so the Next guard does not drop the advance;
				// it advances one page only, then stops.
				if (Entry.ins.devices.Count > 0 && !_view.animation.isPlaying) {
					Next();
					break;
				}
				yield return null;
			}
		}

		protected override void OnFocus() {
			// Runs only while a welcome or connect layer is current; the QR table is cleared and
			// the QR code is drawn again.
			if (!(core.currentView == ViewLayer.Welcome || core.currentView == ViewLayer.Connect)) return;
			ModuleUtility.ins.ClearQRcodeTable();
			UpdateQRCode();
			core.canControl = true;
		}

		public void ReLoadWelcome() {
			ModuleUtility.ins.ClearQRcodeTable();
			UpdateQRCode();
		}
	}
}
