/*
 * Runs the lobby self-update check through Android. A coroutine waits recheckTime and calls
 * CheckLobbyUpdate on the main activity, and the reply comes back through Entry.LobbyUpdate into
 * RequestUpdate. "NoNeedUpdate" disables the component, and "NeedUpdate" starts the APK download.
 * A failed check parks in WaitForCheck until Update retries while neither GameList nor
 * GameOverview is shown.
 */
using UnityEngine;
using System.Collections;
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.Settings;
using System.Collections.Generic;

namespace PribeLor.SmartTvLobby.PhoneControl
{
	public class LobbyUpdateExecutor : MonoBehaviour
	{
		private enum Status
		{
			None = 0,
			Checking = 1,
			WaitForCheck = 2,
			Updating = 3,
			Updated = 4
		}

		public static LobbyUpdateExecutor ins;

		/// <summary>
		/// Delay in seconds before every check call, both the first one and each retry.
		/// </summary>
		public float recheckTime = 0.5f;

		private Status _status;

		private Status status {
			get {
				return _status;
			}
			set {
				_status = value;
				Debug.Log (string.Format ("LobbyUpdateExecutor statue : {0}", _status));
			}
		}

		void Awake ()
		{
			ins = this;
		}

		void Start ()
		{
			StartCoroutine (CheckLobbyUpdate ());
		}

		void Update ()
		{
			if (status != Status.WaitForCheck) {
				return;
			}
			if (Core.ins.currentView == ViewLayer.GameList) {
				return;
			}
			if (Core.ins.currentView == ViewLayer.GameOverview) {
				return;
			}
			// The coroutine sets Checking at once, so the next frame's Update does not start a
			// second check.
			StartCoroutine (CheckLobbyUpdate ());
		}

		void OnDisable ()
		{
			// Disabling during a check returns to None, so a late reply is ignored.
			// StartDownloadLobbyApk disables the component right after setting Updating, which
			// ends here as Updated.
			if (status == Status.Checking) {
				status = Status.None;
			} else if (status == Status.Updating) {
				status = Status.Updated;
			}
		}

		public void RequestUpdate (string res)
		{
			// Replies that arrive outside Checking are ignored, and so are unknown strings.
			if (status != Status.Checking) {
				return;
			}
			switch (res) {
			case "NoNeedUpdate":
				Debug.Log ("Lobby does not need to update");
				enabled = false;
				break;
			case "NeedUpdate":
				Debug.Log ("Lobby need to update");
				StartDownloadLobbyApk ();
				break;
			case "UpdateCheckFail":
				Debug.Log ("Lobby check update fail");
				status = Status.WaitForCheck;
				break;
			}
		}

		private IEnumerator CheckLobbyUpdate ()
		{
			status = Status.Checking;
			yield return new WaitForSeconds (recheckTime);
			ModuleUtility.ins.MainActivity.Call<int> ("CheckLobbyUpdate");
		}

		private void StartDownloadLobbyApk ()
		{
			status = Status.Updating;
			ModuleUtility.ins.MainActivity.Call<int> ("StartDownloadLobbyApk");
			enabled = false;
		}
	}
}
