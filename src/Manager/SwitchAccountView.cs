/*
 * Drives the account menu: a main list of actions built from Languages.switchAccount, and a sub
 * list of saved accounts. SwitchAccountUI draws both lists and writes the focused row back into
 * switchType and selectedIdx. Next asks for confirmation through a dialog, and the answer returns
 * through SetBool. SetBool then signs out over WebData and signs in again, signs out only, or logs
 * a device out. Both sign-out callbacks share SignOutEndProcess, which throws on any unusable
 * response so the caller can log it and hide the loading overlay.
 */
#region

using System;
using System.Collections.Generic;
using PribeLor.SmartTvLobby.Loading;
using PribeLor.SmartTvLobby.Member;
using PribeLor.SmartTvLobby.PhoneControl;
using PribeLor.SmartTvLobby.Serializable;
using PribeLor.SmartTvLobby.Settings;
using SimpleJSON;
using UnityEngine;
using Object = UnityEngine.Object;

#endregion

namespace PribeLor.SmartTvLobby.Manager {
	public class SwitchAccountView : View {
		/// <summary>
		/// Mirrors which list SwitchAccountUI shows; Next and Previous branch on it.
		/// </summary>
		public SwitchAccountStatus viewStatus;
		/// <summary>
		/// Set by SwitchAccountUI.MoveFocus by casting the main-menu row index, so enum values must
		/// match row positions.
		/// </summary>
		public SwitchAccountType switchType;

		/// <summary>
		/// Index into accountList, written by SwitchAccountUI when the sub list is shown or moved.
		/// </summary>
		public int selectedIdx;

		/// <summary>
		/// Keyed by each language entry's type; Add throws if two entries share a type.
		/// </summary>
		public Dictionary<SwitchAccountType, SwitchAccountLang> mainInfo =
			new Dictionary<SwitchAccountType, SwitchAccountLang>();

		private SwitchAccountUI switchAccountUI;

		/// <summary>
		/// One entry per username, rebuilt by ResetAccountList.
		/// </summary>
		public List<AccountInfo> accountList = new List<AccountInfo>();

		public override void StartView() {
			switchType = SwitchAccountType.SwitchLobbyAccount;
			viewStatus = SwitchAccountStatus.MainView;

			// Clearing first lets StartView run again without Add failing on keys that are already
			// present.
			mainInfo.Clear();
			foreach (SwitchAccountLang lang in Languages.switchAccount) mainInfo.Add(lang.type, lang);

			// The UI's Awake finds this manager through Core, and its Start draws the main menu.
			switchAccountUI = ((Transform) Instantiate(PrefabNames.GetPrefab(PrefabNames.switchAccount)))
				.GetComponent<SwitchAccountUI>();

			// viewStatus is already MainView here, so the sub list is not redrawn.
			ResetAccountList();
		}

		public override void Next() {
			if (switchType == SwitchAccountType.ExitLobbyAccount) {
				// When logged in, the sign-out dialog's answer arrives in SetBool; when logged
				// out, only an alert is shown.
				if (core.isAlive) core.ShowDialog(Languages.dialogLobbySignOut, core.currentAccount);
				else core.ShowDialog(Languages.dialogLobbySignOut, Languages.notLoggedIn, DialogType.Alert);
			} else if (viewStatus == SwitchAccountStatus.MainView) {
				// 主選單的狀況下         
				switchAccountUI.ShowSubView(true);
				viewStatus = SwitchAccountStatus.SubView;
			} else {
				// With no accounts there is nothing to confirm, and this also keeps
				// accountList[selectedIdx] in range.
				if (accountList.Count == 0) return;
				if (switchType == SwitchAccountType.SwitchLobbyAccount)
					core.ShowDialog(Languages.dialogSwitchLobbyAccount, accountList[selectedIdx].username);
				else if (switchType == SwitchAccountType.ReloginAccount)
					core.ShowDialog(Languages.dialogReloginAccount, accountList[selectedIdx].username);
			}
		}

		public override void Previous() {
			if (viewStatus == SwitchAccountStatus.MainView) {
				Destroy(switchAccountUI.gameObject);
				core.ToView(previousView);
			} else {
				switchAccountUI.ShowMainView();
				viewStatus = SwitchAccountStatus.MainView;
			}
		}

		public override void Control(Direction direction) {
			switchAccountUI.MoveFocus(direction);
			Core.Log("SwitchAccountView control: " + direction + " result: " + switchType);
		}

		public override void SetBool(params bool[] bools) {
			// bools[0] is the dialog answer, and every branch reads it.
			Core.Log("SwitchAccountView dialogClick:" + bools[0] + " currentMainMenu:" + switchType);

			switch (switchType) {
				case SwitchAccountType.SwitchLobbyAccount:
					Core.Log("SwitchLobbyAccount : " + accountList[selectedIdx].username + " : " + bools[0]);
					// Picking another account signs out first when the lobby is alive, otherwise
					// signs in directly; picking the current account just leaves; cancelling does
					// nothing.
					if (accountList[selectedIdx].username != core.currentAccount && bools[0]) {
						ShowLoading();
						if (core.isAlive) StartCoroutine(WebData.UserSignOut(SwitchLobbyAccountSignOutEnd));
						else SwitchLobbyAccountSignIn();
					} else if (bools[0]) ToPreviousView();
					break;
				case SwitchAccountType.ExitLobbyAccount:
					Core.Log("ExitLobbyAccount : " + bools[0]);
					if (core.isAlive && bools[0]) {
						ShowLoading();
						StartCoroutine(WebData.UserSignOut(ExitLobbyAccountEnd));
					}
					break;
				case SwitchAccountType.ReloginAccount:
					Core.Log("ReloginAccount : " + accountList[selectedIdx].username + " " +
					         accountList[selectedIdx].deviceId + " : " + bools[0]);
					// Only Core's saved list changes here; this view's accountList is rebuilt from
					// it by ResetAccountList.
					if (bools[0]) {
						ModuleUtility.ins.DeviceLogout(accountList[selectedIdx].deviceId);
						core.RemoveAccountInfo(accountList[selectedIdx]);
					}
					break;
			}
		}

		public void ResetAccountList() {
			accountList.Clear();

			List<string> accounts = new List<string>();
			// Keeps the first entry met for each username, so two saved entries with the same
			// username give a single row.
			foreach (KeyValuePair<string, AccountInfo> info in core.accountList) {
				if (accounts.Contains(info.Value.username)) continue;
				accountList.Add(info.Value);
				accounts.Add(info.Value.username);
			}

			// In the sub list the rows are redrawn with ShowSubView(false), which clamps
			// selectedIdx to the new list length.
			if (viewStatus == SwitchAccountStatus.SubView) switchAccountUI.ShowSubView(false);
		}

		/// <summary>
		/// Throws when the response is empty, parses to null, has no members, or has a status other
		/// than Complete or MemberTokenFail. MemberTokenFail is handled like Complete. After that
		/// it clears the saved credentials, the lobby alive state, the current account and the
		/// module login.
		/// </summary>
		private void SignOutEndProcess(string json) {
			if (string.IsNullOrEmpty(json)) {
				throw new Exception("Sign out error");
			}

			JSONNode jsonNode = JSONNode.Parse(json);
			if (jsonNode == null) throw new Exception("Sign out result no data");
			if (jsonNode.Count == 0) throw new Exception("Sign out result data is not JSON format");

			ConnectStatus status = (ConnectStatus) jsonNode[Keys.responseStatus].AsInt;
			if (status != ConnectStatus.Complete && status != ConnectStatus.MemberTokenFail) {
				throw new Exception(json);
			}

			PlayerPrefs.DeleteKey(Keys.prefKeyUsername);
			PlayerPrefs.DeleteKey(Keys.prefKeyPassword);

			core.UpdateLobbyAlive(false, 0, 0);
			core.SetAccount(string.Empty, string.Empty, string.Empty);
			ModuleUtility.ins.LobbyAccountLogout();

			Core.Log("Sign out complete");
		}

		private void SwitchLobbyAccountSignIn() {
			// The handler is attached before UserSignIn so it is in place even if sign-in finishes
			// within the call; the handler removes itself.
			core.OnUserSignInEndComplete += SwitchLobbyAccountSignInEndComplete;
			core.UserSignIn(new AccountInfo {
				deviceId = AccountInfo.LOBBY_DEVICEID,
				username = accountList[selectedIdx].username,
				password = accountList[selectedIdx].password,
			});
		}

		/// <summary>
		/// Leaves by refreshing the Home view instead of calling core.ToView(previousView).
		/// </summary>
		private void ToPreviousView() {
			Destroy(switchAccountUI.gameObject);
			core.GetViewManager<HomeView>(ViewLayer.Home).RefreshHomeView();
		}

		/// <summary>
		/// On success the loading overlay stays up until sign-in completes; on failure it is hidden
		/// and this view stays open.
		/// </summary>
		private void SwitchLobbyAccountSignOutEnd(string json) {
			try {
				SignOutEndProcess(json);
				SwitchLobbyAccountSignIn();
			} catch (Exception e) {
				Core.Log(e.Message, LogType.Warning);
				Core.Log(e.StackTrace, LogType.Warning);
				HideLoading();
			}
		}

		private void SwitchLobbyAccountSignInEndComplete() {
			core.OnUserSignInEndComplete -= SwitchLobbyAccountSignInEndComplete;
			HideLoading();
			ToPreviousView();
		}

		/// <summary>
		/// HideLoading runs after both success and failure.
		/// </summary>
		private void ExitLobbyAccountEnd(string json) {
			try {
				SignOutEndProcess(json);
				ToPreviousView();
			} catch (Exception e) {
				Core.Log(e.Message, LogType.Warning);
				Core.Log(e.StackTrace, LogType.Warning);
			}
			HideLoading();
		}
	}
}
