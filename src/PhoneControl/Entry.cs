/*
 * Receives text messages from the Android side and passes them on to Core, ModuleUtility and the
 * views. RecvMsg splits each message on tabs. A message with more than three fields goes to
 * LobbyCommand, which handles phone connect and disconnect, remote keys, login, logout and
 * password change; a shorter one goes to GameCommand. Connected phones live in devices, keyed by
 * device id. The last remote key is held in key, keyActive and holdKey, which GetKeyDown, GetKeyUp
 * and GetKey read. Awake publishes the instance through ins and keeps it across scene loads.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PribeLor.SmartTvLobby.Settings;
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.Serializable;
using PribeLor.SmartTvLobby.Loading;
using SimpleJSON;

namespace PribeLor.SmartTvLobby.PhoneControl
{
	/// <summary>
	/// Entry.
	/// </summary>
	public class Entry : MonoBehaviour
	{
		public delegate void AndroidDailogCallback (AndroidDialogReturn status);
		public delegate void CheckLobbyVersionEnd ();
		public delegate void UpdateCurrentTime (string time);

		public const int MAX_DEVICE_COUNT = 2;
		/// <summary>
		/// GetMinDeviceNum returns this when devices is empty; any connected id below it replaces
		/// it.
		/// </summary>
		public const int INVALID_DEVICE_NUM = 999;

		/// <summary>
		/// 手機端 connectStatus 索引		
		/// </summary>
		private const int DEVICE_ID_INDEX = 2;
		/// <summary>
		/// 手機端 connectStatus 索引		
		/// </summary>
		private const int STATUS_INDEX = 3;
		/// <summary>
		/// 手機端 connectStatus 索引		
		/// </summary>
		private const int KEY_ACTIVE_INDEX = 4;
		/// <summary>
		/// Login, logout and password change all put their command in field 6, with user id and
		/// password in fields 7 and 8, each as a "prefix:value" pair split on ':'.
		/// </summary>
		private const int LOGIN_COMMAND_INDEX = 6;
		private const int LOGIN_USERID_INDEX = 7;
		private const int LOGIN_PASSWD_INDEX = 8;
		private const string LOGIN_COMMAND = "CMD:LOGIN";
		private const int LOGOUT_COMMAND_INDEX = 6;
		private const string LOGOUT_COMMAND = "CMD:LOGOUT";
		private const int CHANGEPWD_COMMAND_INDEX = 6;
		private const string CHANGEPWD_COMMAND = "CMD:CHANGE_PWD";
		/// <summary>
		/// Game messages have at most three fields, and their command name is in field 1.
		/// </summary>
		private const int GAMECONNECT_INDEX = 1;
		private const string GAMECONNECT_COMMAND = "GameConnect";
		private const int GAMEDISCONNECT_INDEX = 1;
		private const string GAMEDISCONNECT_COMMAND = "GameDisconnect";
		private const int GAMERECHARGE_INDEX = 1;
		private const string GAMERECHARGE_COMMAND = "Recharge";
		/// <summary>
		/// Field 11 is read only when the message has more than 11 fields.
		/// </summary>
		private const int LOBBYCRASH_INDEX = 11;

		public static Entry ins;

		/// <summary>
		/// Must be assigned before an Android dialog reports a click, because
		/// UNITY_ALERTDIALOG_SHOW invokes it with no null check.
		/// </summary>
		public AndroidDailogCallback OnAndroidDailogCallback = null;
		public CheckLobbyVersionEnd onCheckLobbyVersionEnd = null;
		public UpdateCurrentTime updateCurrentTime = null;
		public string currentTime = string.Empty;
		/// <summary>
		/// Set when a lobby message carries "LOBBYCRASH:0"; nothing in this class clears it.
		/// </summary>
		[HideInInspector] public bool LobbyCrash = false;
		/// <summary>
		/// Connect adds or replaces the entry for an id, and Disconnect removes it.
		/// </summary>
		public Dictionary<int, DeviceHolder> devices = new Dictionary<int, DeviceHolder> ();

		/// <summary>
		/// The last remote key and its press phase. LobbyCommand writes them, and CheckKey reads
		/// them and clears them on one-shot queries.
		/// </summary>
		private RecvKeyCode key = RecvKeyCode.None;
		private RecvKeyActive keyActive = RecvKeyActive.None;
		/// <summary>
		/// True from a Dn message until the next Up, so GetKey can report a held key on every frame
		/// in between.
		/// </summary>
		private bool holdKey = false;
		/// <summary>
		/// Stays false until the first "false" report, so network reports before any disconnect
		/// raise no toast.
		/// </summary>
		private bool canShowNetworkState = false;
		/// <summary>
		/// Only the very first Connect handled can trigger ConnectToGame, and only if the Lobby
		/// view is current at that moment.
		/// </summary>
		private bool isFirstConnDevice = true;

		private void Awake ()
		{
			ins = this;
			DontDestroyOnLoad (this);
			// CurrentTime only invokes this delegate, so this subscription is what stores the time
			// in currentTime.
			updateCurrentTime += _UpdateCurrntTime;
		}

		/// <summary>
		/// on receive message form android.
		/// </summary>
		private void RecvMsg (string msg)
		{
			// For example, a nine-field message with "CMD:LOGIN" in field 6 goes to LobbyCommand,
			// and a two-field message such as "x\tRecharge" goes to GameCommand.
			string[] msgs = msg.Split ('\t');
			// A login or password change carries the password, which is kept out of the log.
			Debug.Log (msgs.Length > LOGIN_PASSWD_INDEX && (msgs [LOGIN_COMMAND_INDEX] == LOGIN_COMMAND || msgs [CHANGEPWD_COMMAND_INDEX] == CHANGEPWD_COMMAND) ? msg.Replace (msgs [LOGIN_PASSWD_INDEX], "***") : msg);
			if (msgs.Length > 3) {
				LobbyCommand (msgs, msg);
			} else {
				GameCommand (msgs);
			}
		}

		private void UNITY_ALERTDIALOG_SHOW (string msg)
		{
			// Only the exact enum member names match; any other text is ignored.
			if (msg == AndroidDialogReturn.UNITY_ALERTDIALOG_LEFTCLICK.ToString ()) {
				OnAndroidDailogCallback (AndroidDialogReturn.UNITY_ALERTDIALOG_LEFTCLICK);
			} else if (msg == AndroidDialogReturn.UNITY_ALERTDIALOG_RIGHTCLICK.ToString ()) {
				OnAndroidDailogCallback (AndroidDialogReturn.UNITY_ALERTDIALOG_RIGHTCLICK);
			}
		}

		public void LobbyUpdate (string res)
		{
			Debug.Log (string.Format ("CheckLobbyUpdate result : {0}", res));
			// The result string is passed on unchanged; LobbyUpdateExecutor acts on it only while
			// it is checking.
			LobbyUpdateExecutor.ins.RequestUpdate (res);
		}

		private void CurrentTime (string time)
		{
			updateCurrentTime (time);
		}

		private void GetString (string key)
		{
			Core.Log (string.Format ("Get Android sys text : {0}", key));
			// Looks up the localized system text for key and returns it to ModuleUtility together
			// with the key.
			ModuleUtility.ins.GetStringCallback (key, Core.ins.configs.languages.GetAndroidSysText (key));
		}

		private void LobbyAlive (string json)
		{
			var data = JSONNode.Parse (json);
			// A null or empty parse result marks the lobby as not alive and shows no dialog.
			if ( data == null || data.Count == 0) {
				Core.ins.isAlive = false;
				return;
			}
			ConnectStatus connectStatus = (ConnectStatus)data [Core.ins.configs.webDataKeys.responseStatus].AsInt;
			// The lobby counts as alive only for Complete. The two point values are read under
			// keys taken from configs.
			Core.ins.UpdateLobbyAlive (connectStatus == ConnectStatus.Complete, 
				data [Core.ins.configs.webDataKeys.responseDyPoint].AsInt,
				data [Core.ins.configs.webDataKeys.responseRewardPoint].AsInt);
			// A token timeout shows the kicked message, and any other non-Complete status shows
			// the network-unusual message; both also flag HomeView.
			if (connectStatus == ConnectStatus.LobbyTokenTimeout) {
				Debug.Log ("ConnectStatus != Complete :" + connectStatus);
				Core.ins.GetViewManager<HomeView> (ViewLayer.Home).isNetworkUnusual = true;
				Core.ins.ShowDialog (Core.ins.configs.languages.dialogQuitTitle,
					Core.ins.configs.languages.toastKicked , DialogType.Alert);
			} else if (connectStatus != ConnectStatus.Complete && connectStatus != ConnectStatus.LobbyTokenTimeout) {
				Debug.Log ("ConnectStatus != Complete :" + connectStatus);
				Core.ins.GetViewManager<HomeView> (ViewLayer.Home).isNetworkUnusual = true;
				Core.ins.ShowDialog (Core.ins.configs.languages.dialogQuitTitle,
					                Core.ins.configs.languages.networkUnusual, DialogType.Alert);
			}
		}
		private void PhoneChargeResult (string _bool)
		{
			Core.Log ("PhoneChargeResult : " + _bool);

			if (Core.ins.currentView == ViewLayer.Recharge) {
				// Only a current Recharge view gets the result, and only the exact string "true"
				// counts as success.
				Core.ins.GetViewManager<RechargeView> (ViewLayer.Recharge).RechargeResult (_bool == "true");
			}
		}

		private void WindowFocusChange (string isfocus)
		{			
			Core.Log ("WindowFocusChange : " + isfocus);
		}

		private void GameOpenOutside (string packageName)
		{
			Debug.Log (string.Format ("GameOpenOutside : {0}", packageName));
			Core.ins.ReloadGameOverview (packageName);
		}

		private void SetOEM (string iValue)
		{
			Debug.Log ("SetOEM: " + iValue);
			// The loading logo and background are destroyed before the manager is switched on. An
			// empty value falls back to configs.oem.
			Destroy (ModuleUtility.ins.LoadingOem);
			Destroy (ModuleUtility.ins.LoadingBg);
			if (string.IsNullOrEmpty (iValue)) {
				Core.ins.OemCode = Core.ins.configs.oem;
			} else {
				Core.ins.OemCode = iValue;
			}
			ModuleUtility.ins.manager.SetActive (true);

			// Enabling the executor on the "PhoneControlUtility" object lets its lobby update
			// check run once the OEM code is set.
			GameObject.Find ("PhoneControlUtility").GetComponent<LobbyUpdateExecutor> ().enabled = true;
			ModuleUtility.ins.InitQRCode ();
			ModuleUtility.ins.SetToastResourcePath ();
			Debug.Log (string.Format ("toastBackground : {0}", Core.ins.configs.paths.GetSaveImagePath (Core.ins.configs.paths.toastBackground)));
			StartCoroutine (Core.ins.webData.LoadGameList ((int)GameListType.AllGame, 1, 100));
		}

		private void ChangeLaunchGame (string packageName)
		{
			Debug.Log (string.Format ("ChangeLaunchGame : {0}", packageName));
			Core.ins.ChangeLaunchGame (packageName);
		}

		private void NetworkState (string _bool)
		{
			Core.Log (string.Format ("NetworkState: {0} canShow:{1}", _bool, canShowNetworkState));
			Core.ins.networkAvilable = _bool == "true";
			// For example, with reports "true", "false", "true": the first is silent, the "false"
			// unlocks toasts and shows the disconnect toast, and the last shows the connect toast
			// and reloads images.
			if (!canShowNetworkState && _bool == "false") {
				canShowNetworkState = true;
			}
			if (!canShowNetworkState) {
				return;
			}
			if (_bool == "true") {
				ModuleUtility.ins.CustomToast (Core.ins.configs.languages.toastNetworkConnect, 3000);
				Core.ins.ReloadViewImage ();
			} else {
				ModuleUtility.ins.CustomToast (Core.ins.configs.languages.toastNetworkDisconnect, 3000);
				if (Core.ins.currentView == ViewLayer.Welcome) {
					Core.ins.GetViewManager<Welcome> (ViewLayer.Welcome).ReLoadWelcome ();
				}
				if (Core.ins.currentView == ViewLayer.Connect) {
					Core.ins.GetViewManager<ConnectView> (ViewLayer.Connect).ReLoadConnect ();
				}					
			}
		}

		public void LobbyAliveFlag (string flag)
		{
			Core.Log ("LobbyaliveFlag : " + flag);
			// Throws FormatException on non-numeric input; only VerifiedStatus triggers a
			// verification check.
			int value = Convert.ToInt32 (flag);
			if (value == (int)LobbyGetUserType.VerifiedStatus) {
				Core.ins.GetAccountVerifiedStatus ();
			}
		}

		private void CallDialogFromJar (string content)
		{
			// Dialog content from the Android side is shown only on GameOverview, GameList or
			// Home; in any other view it is dropped.
			if (Core.ins.currentView == ViewLayer.GameOverview || Core.ins.currentView == ViewLayer.GameList || Core.ins.currentView == ViewLayer.Home) {
				Core.ins.ShowDialog (string.Empty, content, DialogType.Alert);
			}
		}

		private void SureLaunchGame (string msg)
		{			
			Debug.Log ("SureLaunchGame Start");
			// The restart flag is stored before the game opens, and GameCommand deletes this key
			// when GameDisconnect arrives.
			PlayerPrefs.SetInt (Core.ins.configs.webDataKeys.prefKeyRestart, 1);
			ResourseManager.ins.releaseImg ();
			Core.ins.GetViewManager<GameListView> (ViewLayer.GameList).SetReloadList (GameListType.Recent);
			ModuleUtility.ins.OpenGame ();
			Debug.Log ("SureLaunchGame End");
		}
			
		private void LobbyCommand (string[] msgs, string msg)
		{
			// Field 2 holds the numeric device id, and field 3 holds a status name that is parsed
			// into RecvStatus without regard to case.
			int deviceId = Convert.ToInt32 (msgs [DEVICE_ID_INDEX]);
			try {
				RecvStatus recvStatus = (RecvStatus)Enum.Parse (typeof(RecvStatus), msgs [STATUS_INDEX], true);
				// The crash flag is checked before the switch, so it is recorded even if the
				// status handling below throws.
				if ((msgs.Length > LOBBYCRASH_INDEX) && (msgs [LOBBYCRASH_INDEX] == "LOBBYCRASH:0")) {
					Debug.Log("LobbyCommand: LobbyCrash");
					LobbyCrash = true;
				}
				switch (recvStatus) {
				case RecvStatus.Connect:
					    // The holder is built from the whole raw message. A reconnecting id
					    // replaces its old holder instead of adding a second entry.
					    DeviceHolder currentDevice = new DeviceHolder (msg);
					    if (devices.ContainsKey (deviceId)) {
						    devices [deviceId] = currentDevice;
					    } else {
						    devices.Add (deviceId, currentDevice);
					    }
					    // The view notified depends on the current view. Home's phone icons also
					    // serve Recharge, PurchaseRecord and SwitchAccount.
					    if (Core.ins.currentView == ViewLayer.Lobby) {
						    Core.ins.GetViewManager<LobbyView> (ViewLayer.Lobby).AddPhoneIcon (deviceId, currentDevice);
						    if (isFirstConnDevice) {
							    Core.ins.GetViewManager<LobbyView> (ViewLayer.Lobby).ConnectToGame ();
						    }
					    } else if (Core.ins.currentView == ViewLayer.Home || Core.ins.currentView == ViewLayer.Recharge || Core.ins.currentView == ViewLayer.PurchaseRecord || Core.ins.currentView == ViewLayer.SwitchAccount) {
						    Core.ins.GetViewManager<HomeView> (ViewLayer.Home).AddPhoneIcon (deviceId, currentDevice);
					    } else if (Core.ins.currentView == ViewLayer.Welcome) {
						    Core.ins.GetViewManager<Welcome> (ViewLayer.Welcome).Next ();
					    } else if (Core.ins.currentView == ViewLayer.Recharge) {
						    Core.ins.GetViewManager<RechargeView> (ViewLayer.Recharge).Previous ();
					    } else if (Core.ins.currentView == ViewLayer.Connect) {
						    Core.ins.GetViewManager<ConnectView> (ViewLayer.Connect).Connected ();
					    }

					    isFirstConnDevice = false;
					    break;
				case RecvStatus.Disconnect:
					    if (devices.ContainsKey (deviceId)) {
						    Debug.Log ("DeviceRemoveKey: " + deviceId);
						    devices.Remove (deviceId);
					    }
					    if (Core.ins.currentView == ViewLayer.Lobby) {
						    Core.ins.GetViewManager<LobbyView> (ViewLayer.Lobby).RemovePhoneIcon (deviceId);
					    } else if (Core.ins.currentView == ViewLayer.Home || Core.ins.currentView == ViewLayer.Recharge || Core.ins.currentView == ViewLayer.PurchaseRecord || Core.ins.currentView == ViewLayer.SwitchAccount) {
						    Core.ins.GetViewManager<HomeView> (ViewLayer.Home).RemovePhoneIcon (deviceId);
					    } else if (Core.ins.currentView == ViewLayer.Welcome) {
						    Core.ins.GetViewManager<Welcome> (ViewLayer.Welcome).UpdateQRCode ();
					    } else if (Core.ins.currentView == ViewLayer.Connect) {
						    Core.ins.GetViewManager<ConnectView> (ViewLayer.Connect).UpdateQRCode ();
					    }
					    // Account info for the id is removed even when the id was not in devices.
					    Core.ins.RemoveAccountInfo (deviceId);
					    break;
				case RecvStatus.KeyBack:
				case RecvStatus.KeyEnter:
				case RecvStatus.KeyUp:
				case RecvStatus.KeyDown:
				case RecvStatus.KeyLeft:
				case RecvStatus.KeyRight:
				case RecvStatus.KeyExec:
					    // The status text is parsed again as RecvKeyCode, and field 4 gives the
					    // phase. A name or phase that is not in those enums makes Enum.Parse
					    // throw, and the catch below logs it.
					    key = (RecvKeyCode)Enum.Parse (typeof(RecvKeyCode), msgs [STATUS_INDEX], true);
					    keyActive = (RecvKeyActive)Enum.Parse (typeof(RecvKeyActive), msgs [KEY_ACTIVE_INDEX], true);
					    // A phase other than Up or Dn leaves holdKey as it was.
					    if (keyActive == RecvKeyActive.Up) {
						    holdKey = false;
					    } else if (keyActive == RecvKeyActive.Dn) {
						    holdKey = true;
					    }
					    break;
				case RecvStatus.MsgNotify:
					// A login looks up devices[deviceId], so it needs an earlier Connect for the
					// same id. An unrecognized command is thrown on purpose and ends in the catch
					// below.
					if(msgs[LOGIN_COMMAND_INDEX] == LOGIN_COMMAND){
						    Core.ins.UserSignIn (new AccountInfo () {
							    username = msgs [LOGIN_USERID_INDEX].Split (':') [1],
							    password = msgs [LOGIN_PASSWD_INDEX].Split (':') [1],
							    deviceId = deviceId,
							    device = devices [deviceId]
						    });
					    } else if(msgs [LOGOUT_COMMAND_INDEX] == LOGOUT_COMMAND){
						    Core.ins.RemoveAccountInfo(deviceId);
					} else if (msgs [CHANGEPWD_COMMAND_INDEX] == CHANGEPWD_COMMAND) {
						    Core.ins.ChangePassword (msgs [LOGIN_USERID_INDEX].Split (':') [1], msgs [LOGIN_PASSWD_INDEX].Split (':') [1]);
					} else {
						throw new Exception(string.Format("RecvStatus.MsgNotify not login command : {0}", msg));
					}					    
					break;
				default:
					Core.Log ("RecvStatus unknown", LogType.Warning); 
					break;
				}

			} catch (Exception e) {
				Core.Log (string.Format ("LobbyCommand error : {0} deviceId : {1}", e.Message, deviceId), LogType.Error);
				Core.Log (e.StackTrace, LogType.Exception);
				Debug.Log (string.Format ("Connected devices count :{0}", devices.Count));
				foreach (KeyValuePair<int,DeviceHolder> pair in devices) {
					Debug.Log (string.Format ("device {0} :{1}", pair.Key, pair.Value));
				}
			}
		}

		private void GameCommand (string[] msgs)
		{
			// Any other game command, including GameConnect, does nothing here.
			if (msgs [GAMEDISCONNECT_INDEX] == GAMEDISCONNECT_COMMAND) {
				PlayerPrefs.DeleteKey (Core.ins.configs.webDataKeys.prefKeyRestart);
			} else if (msgs [GAMERECHARGE_INDEX] == GAMERECHARGE_COMMAND) {
				Core.ins.GotoRechargeView ();
			}
		}

		/// <summary>
		/// Keys the down.
		/// 	遊戲或遊戲大廳可根據自已的邏輯取用Device送來的按鍵訊息
		/// </summary>
		/// <returns><c>true</c>, if down was keyed, <c>false</c> otherwise.</returns>
		public bool GetKeyDown (RecvKeyCode keyCode)
		{
			// A match clears key and keyActive. A press is therefore reported once: a second call,
			// or GetKeyUp, returns false until the next message.
			if (keyActive != RecvKeyActive.Dn) {
				return false;
			}
			return CheckKey (keyCode);
		}

		/// <summary>
		/// Gets the key up.
		/// </summary>
		/// <returns><c>true</c> if key up; otherwise, <c>false</c>.</returns>
		public bool GetKeyUp (RecvKeyCode keyCode)
		{
			if (keyActive != RecvKeyActive.Up) {
				return false;
			}
			return CheckKey (keyCode);
		}
		/// <summary>
		/// Gets the key.
		/// </summary>
		/// <returns><c>true</c> if get key; otherwise, <c>false</c>.</returns>
		public bool GetKey (RecvKeyCode keyCode)
		{
			// The stored key is left in place. For example, after "KeyUp" with phase Dn,
			// GetKey(KeyUp) is true on every call until an Up arrives; if GetKeyDown(KeyUp) runs
			// first, it consumes the key and GetKey then returns false.
			if (keyActive != RecvKeyActive.Dn) {
				return false;
			}
			return holdKey && CheckKey (keyCode, false);	
		}

		/// <summary>
		/// Checks the key.
		/// </summary>
		/// <returns><c>true</c>, if key was checked, <c>false</c> otherwise.</returns>
		/// <param name="keyCode">Key code.</param>
		private bool CheckKey (RecvKeyCode keyCode)
		{
			return CheckKey (keyCode, true);
		}

		/// <summary>
		/// Checks the key.
		/// </summary>
		/// <returns><c>true</c>, if key was checked, <c>false</c> otherwise.</returns>
		/// <param name="keyCode">Key code.</param>
		/// <param name="once">If set to <c>true</c> the received key is cleared after a match.</param>
		private bool CheckKey (RecvKeyCode keyCode, bool once)
		{
			if (keyCode != key)
				return false;
			if (once) {
				key = RecvKeyCode.None;
				keyActive = RecvKeyActive.None;
			}
			return true;
		}

		public int GetMinDeviceNum ()
		{
			// For example, ids {3, 1} give 1, and an empty dictionary gives INVALID_DEVICE_NUM.
			int minDeviceNum = INVALID_DEVICE_NUM;
			foreach (KeyValuePair<int,DeviceHolder>  item in devices) {
				minDeviceNum = Mathf.Min (minDeviceNum, item.Key);
			}
			return minDeviceNum;
		}

		private void _UpdateCurrntTime (string time)
		{
			currentTime = time;
		}
	}
}
