/*
 * Shows the recharge screen and holds the user there until the phone reports a recharge result.
 * StartView sets a crash-flag preference and builds the screen. If the lobby is alive, it asks the
 * phone module to start a recharge: when that fails it shows a no-device message and allows going
 * back; otherwise a per-frame coroutine watches that the device stays connected. RechargeResult is
 * reached either from outside or from that coroutine when the device disconnects. Going back is
 * allowed only while canBack is set.
 */
#region

using System.Collections;
using System.Collections.Generic;
using PribeLor.SmartTvLobby.AnimEvent;
using PribeLor.SmartTvLobby.Gui;
using PribeLor.SmartTvLobby.Loading;
using PribeLor.SmartTvLobby.PhoneControl;
using PribeLor.SmartTvLobby.Serializable;
using PribeLor.SmartTvLobby.Settings;
using SimpleJSON;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using PlayerPrefs = UnityEngine.PlayerPrefs;
using System;

#endregion

namespace PribeLor.SmartTvLobby.Manager {
	public class RechargeView : View {
		/// <summary>
		/// Key looked up in Entry.ins.devices by StartUpdate; the recharge counts as failed as soon
		/// as this key is gone.
		/// </summary>
		public int deviceNum;

		private Recharge viewObj;

		/// <summary>
		/// Gate for Previous: true when the lobby is not alive (SetMemberInfo) or when no phone
		/// accepted the recharge.
		/// </summary>
		private bool canBack;

		public override void StartView() {
			// The preference stays at 1 while this screen is up; only an allowed Previous or
			// RechargeResult deletes it.
			PlayerPrefs.SetInt(core.configs.webDataKeys.prefLobbyCrash, 1);
			Debug.Log("Save prefLobbyCrash:" + PlayerPrefs.GetInt(core.configs.webDataKeys.prefLobbyCrash));

			viewObj = InstantiateAnimEvent<Recharge>(PrefabNames.GetPrefab(PrefabNames.recharge));
			viewObj.SetText(new[] {Languages.rechargeTitle, Languages.rechargeMessage, Languages.appKeyBack});

			// Runs after viewObj exists so SetAccount reaches the new screen, and sets canBack
			// before the branch below may force it to true.
			SetMemberInfo();
			// When not alive, no recharge is started and canBack is already true, so the user can
			// only go back.
			if (core.isAlive) {
				// On success the coroutine is started by name, and the StopAllCoroutines in
				// RechargeResult ends it.
				if (!ModuleUtility.ins.CallPhoneRecharge()) {
					viewObj.NoDeviceMessage();
					canBack = true;
				}
				else StartCoroutine("StartUpdate");
			}
		}

		public override void Next() {
			Core.Log("It can not to next view");
		}

		public override void Previous() {
			if (canBack) {
				PlayerPrefs.DeleteKey(core.configs.webDataKeys.prefLobbyCrash);
				Debug.Log("DeleteKey prefLobbyCrash");
				Destroy(viewObj.gameObject);
				core.ToView(previousView);
			}
			else Core.Log("It can not back lobby view , must wait recharge complete");
		}

		/// <summary>
		/// Every outcome clears the crash flag and removes the screen; success moves Home focus to
		/// the record button and advances from there (without Home, goes to nextView), failure
		/// returns to the previous view.
		/// </summary>
		public void RechargeResult(bool result) {
			// The result ends the wait, so the device poll cannot report a second one.
			StopAllCoroutines();
			PlayerPrefs.DeleteKey(core.configs.webDataKeys.prefLobbyCrash);
			Debug.Log("DeleteKey prefLobbyCrash");
			Destroy(viewObj.gameObject);
			// A missing or destroyed home screen fails this Unity object test and falls through to
			// ToView.
			if (result && Core.ins.GetViewManager<HomeView>(ViewLayer.Home).viewObj) {
				Core.ins.GetViewManager<HomeView>(ViewLayer.Home).viewObj.FocusButtonWithButtonType(GameButtonType.RechargeRecord);
				Core.ins.GetViewManager<HomeView>(ViewLayer.Home).Next();
			}
			else core.ToView(result ? nextView : previousView);
		}

		public void SetMemberInfo() {
			// Logged-out users may always leave; logged-in users wait for a result.
			canBack = !core.isAlive;
			if (viewObj) viewObj.SetAccount();
		}

		/// <summary>
		/// Checks once per frame; on the first frame the device is missing it reports failure once
		/// and stops.
		/// </summary>
		private IEnumerator StartUpdate() {
			Debug.Log("StartUpdate DeviceNum" + deviceNum);
			while (true) {
				if (!Entry.ins.devices.ContainsKey(deviceNum)) {
					Debug.Log("Devices Disconnect RechargeResult fail");
					RechargeResult(false);
					break;
				}
				yield return null;
			}
		}
	}
}
