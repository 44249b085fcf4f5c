/*
 * Central singleton that owns the lobby's view switching, input routing, account sign-in state,
 * dialogs and audio. Awake builds lookup tables from the inspector arrays, and Start opens the
 * first view and requests the amount rate. Input controllers call NextView, PreviousView, Control
 * and Exec, and controlTarget decides whether a call reaches the current view, closes the top
 * dialog, or is ignored while the change-game modal is up. Sign-in goes from UserSignIn or
 * AutoUserSignIn through a web coroutine to UserSignInEnd, which fills the member fields and
 * refreshes the Lobby and Home views. A log callback turns the first runtime error into a native
 * dialog that quits the app.
 */
using UnityEngine;
using PribeLor.SmartTvLobby.AnimEvent;
using PribeLor.SmartTvLobby.Serializable;
using PribeLor.SmartTvLobby.Settings;
using PribeLor.SmartTvLobby.Loading;
using PribeLor.SmartTvLobby.Controller;
using PribeLor.SmartTvLobby.PhoneControl;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;


namespace PribeLor.SmartTvLobby.Manager
{

    public class Core : MonoBehaviour
    {

        /// <summary>
        /// Singleton handle set in Awake, so other components can reach it from their Start onward.
        /// </summary>
        public static Core ins;
        /// <summary>
        /// Holds paths, prefab names, language texts, web data keys and behaviour switches such as
        /// jumpRecharge and showAutoSignInError.
        /// </summary>
        public SystemConfigs configs;
        public ScreenAspect aspect;

        /// <summary>
        /// When ticked, Awake wipes all PlayerPrefs, which erases the saved username and password
        /// used by AutoUserSignIn.
        /// </summary>
        [Header("Editor Only")]
        public bool playerPrefsDeleteAll;

        // Member only
        public string dyid;
        public string token;
        public string currentAccount;
        public int dyPoint;
        public int rewardPoint;
        public bool accountVerified;

        public CoreViewContent[] views;
        public CoreAudioContent[] audios;

        public WebData webData;
        public WebImages webImages;
        public WebAssets webAssets;

        /// <summary>
        /// The view now running; its inspector value is the first view opened in Start, and ToView
        /// overwrites it on every switch.
        /// </summary>
        public ViewLayer currentView;
        /// <summary>
        /// Routes input: CurrentView sends it to the view, Dialog lets Next and Previous close the
        /// top dialog, and ChangeLaunchGame matches no branch, so input is dropped until the modal
        /// is destroyed.
        /// </summary>
        public ControlTarget controlTarget;

        /// <summary>
        /// Gate checked by every input method; ShowDialog forces it to true so a dialog can always
        /// be dismissed.
        /// </summary>
        public bool canControl;
        /// <summary>
        /// Set from the lobby keep-alive and on sign-in; when false, UpdateMemberInfo blanks the
        /// session fields.
        /// </summary>
        public bool isAlive;
        /// <summary>
        /// Flags choosing which input controllers ToView creates on first use.
        /// </summary>
        public bool inputKeyboard;
        public bool inputGui;
        public bool inputApp;

        /// <summary>
        /// Divisor for GetRenminbi, set from the amount-list response; it stays 0 until that
        /// response has been parsed.
        /// </summary>
        public int amountRate;

        public string playGameId;

        public bool applicationQuit;

        /// <summary>
        /// Last GUI event, captured in OnGUI and read by the input methods for ShowViewDebug.
        /// </summary>
        private Event e;

        public bool networkAvilable = true;

        /// <summary>
        /// True while a lobby sign-in request is in flight, so UserSignIn never starts a second
        /// one; cleared at the end of UserSignInEnd.
        /// </summary>
        private bool signing;
        private Dictionary<ViewLayer, View> _views = new Dictionary<ViewLayer, View>();
        private Dictionary<AudioName, AudioSource> _audios = new Dictionary<AudioName, AudioSource>();
        /// <summary>
        /// Known accounts keyed by AccountInfo.SaveKey; the entry with LOBBY_DEVICEID is the
        /// account signed in on the lobby itself.
        /// </summary>
        public Dictionary<string, AccountInfo> accountList = new Dictionary<string, AccountInfo>();

        private delegate void SmartTvStart();
        private SmartTvStart OnSmartTvStart;

        public delegate void UserSignInEndComplete();
        /// <summary>
        /// Raised after a successful sign-in, and after a failed one only while SwitchAccount is
        /// showing.
        /// </summary>
        public UserSignInEndComplete OnUserSignInEndComplete;

        public string OemCode;

        /// <summary>
        /// Latches after the first error dialog so later errors do not stack further dialogs.
        /// </summary>
        private bool hadError;

        public TouchController touchController { get; private set; }
        private Languages Languages
        {
            get { return configs.languages; }
        }
        public ViewPrefabNames PrefabNames
        {
            get { return configs.prefabNames; }
        }

        // Controllers
        private StandardKeyboard keyboardController;
        private StandardGui guiController;
        private StandardApp appController;

        private Dialog dialog;
        /// <summary>
        /// Stack of pending dialog contents; the last entry is the one on screen and the shared
        /// Dialog object is reused for all of them.
        /// </summary>
        List<DialogInfo> dialogInfo = new List<DialogInfo>();
        /// <summary>
        /// Clone of the account being signed in on the lobby; non-null means a sign-in is running
        /// or done, which blocks AutoUserSignIn.
        /// </summary>
        AccountInfo lobbyAccount;

        /// <summary>
        /// The change-game modal while it exists; IsChangeGame relies on Unity's null comparison,
        /// so it turns false once the object is destroyed.
        /// </summary>
        Transform changeGameModal;

        public bool IsChangeGame
        {
            get
            {
                return changeGameModal != null;
            }
        }

        #region Method
        /// <summary>
        /// Builds the view and audio lookups before any Start runs; a duplicate viewLayer or audio
        /// type makes Dictionary.Add throw, and nothing after it in Awake runs.
        /// </summary>
        private void Awake()
        {
            // Init Touch Touch
            touchController = InstantiateController<TouchController>(PrefabNames.GetPrefab(PrefabNames.inputTouch));

            if (playerPrefsDeleteAll)
            {
                PlayerPrefs.DeleteAll();
            }
            ins = this;

            OnSmartTvStart += _OnSmartTvStart;

            // Every Unity log message now also goes through AndroidErrorDailog, which reacts only
            // to errors and exceptions.
            Application.RegisterLogCallback(AndroidErrorDailog);

            // Init data
            foreach (CoreViewContent v in views)
            {
                _views.Add(v.viewLayer, v.viewManager);
            }

            foreach (CoreAudioContent a in audios)
            {
                _audios.Add(a.type, a.audioSource);
            }

            Languages.InitBtnText();
            Languages.InitAndroidSysText();
        }

        /// <summary>
        /// Runs after every Awake, so all views are registered before the first ToView.
        /// </summary>
        private void Start()
        {
            ToView(currentView);
            AllCameraAdjustAspectRatio();
            // The response arrives in GetAmountListEnd, which sets amountRate.
            StartCoroutine(webData.WebRequest(configs.paths.GetOldApiFullUrl(configs.paths.apiGetAmountList), "Api GetAmountList", GetAmountListEnd));
        }

        /// <summary>
        /// OnGUI can run several times a frame; e keeps whichever event came last.
        /// </summary>
        private void OnGUI()
        {
            e = Event.current;
        }

        private void OnApplicationQuit()
        {
            Log("XXX OnApplicationQuit");
        }

        /// <summary>
        /// Records the account in accountList unless its key is already there or it belongs to the
        /// lobby device. A web sign-in starts only when nobody is signed in and no request is
        /// pending. That request uses a clone whose deviceId is LOBBY_DEVICEID, so the stored entry
        /// keeps its own device id. Example: a phone account with device 3 is stored under its own
        /// key, and the clone is sent as the lobby user.
        /// </summary>
        public void UserSignIn(AccountInfo accountInfo)
        {
            Log(string.Format("UserSignIn : {0} currentAccout : {1} device : {2}",
                accountInfo.username,
                currentAccount,
                accountInfo.deviceId), LogType.Warning);

            string key = accountInfo.SaveKey;

            if (!accountList.ContainsKey(key) && accountInfo.deviceId != AccountInfo.LOBBY_DEVICEID)
            {
                accountList.Add(key, accountInfo);
                ResetAccountListShow();
            }

            if (string.IsNullOrEmpty(currentAccount) && !signing)
            {
                signing = true;
                lobbyAccount = AccountInfo.Clone(accountInfo);
                lobbyAccount.deviceId = AccountInfo.LOBBY_DEVICEID;
                StartCoroutine(webData.UserSignIn(lobbyAccount, UserSignInEnd));
            }
        }

        /// <summary>
        /// Called with keep-alive results; UpdateMemberInfo then clears the session if isAlive is
        /// false and redraws member info on Lobby and Home.
        /// </summary>
        public void UpdateLobbyAlive(bool isAlive, int dyPoint, int rewardPoint)
        {
            this.isAlive = isAlive;
            this.dyPoint = dyPoint;
            this.rewardPoint = rewardPoint;

            UpdateMemberInfo();
        }

        public void UpdateMemberInfo()
        {
            if (!isAlive)
            {
                dyid = string.Empty;
                token = string.Empty;
                currentAccount = string.Empty;
                dyPoint = 0;
                rewardPoint = 0;
            }

            GetViewManager<LobbyView>(ViewLayer.Lobby).SetMemberInfo();
            GetViewManager<HomeView>(ViewLayer.Home).SetMemberInfo();
        }

        /// <summary>
        /// An empty username is the signed-out case: lobbyAccount is cleared so AutoUserSignIn may
        /// run again, and the Favorites and Recent lists are marked for reload because they depend
        /// on the account.
        /// </summary>
        public void SetAccount(string dyid, string token, string username)
        {
            this.dyid = dyid;
            this.token = token;
            currentAccount = username;

            if (string.IsNullOrEmpty(currentAccount))
            {
                lobbyAccount = null;
                GameListView gameListView = GetViewManager<GameListView>(ViewLayer.GameList);
                gameListView.SetReloadList(GameListType.Favorites);
                gameListView.SetReloadList(GameListType.Recent);
            }
        }

        /// <summary>
        /// Signs in with the credentials saved by a previous successful UserSignInEnd; it does
        /// nothing if either one is missing or a lobby account is already set. notShowErr silences
        /// the failure dialog unless showAutoSignInError is on.
        /// </summary>
        public void AutoUserSignIn()
        {
            if (lobbyAccount != null)
            {
                return;
            }

            string username = PlayerPrefs.GetString(configs.webDataKeys.prefKeyUsername);
            string password = PlayerPrefs.GetString(configs.webDataKeys.prefKeyPassword);

            if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password))
            {
                UserSignIn(new AccountInfo()
                    {
                        deviceId = AccountInfo.LOBBY_DEVICEID,
                        username = username,
                        password = password,
                        notShowErr = !configs.showAutoSignInError
                    });
            }
        }

        /// <summary>
        /// Keys are gathered first and removed in a second loop, because removing from a Dictionary
        /// while enumerating it throws InvalidOperationException.
        /// </summary>
        public void RemoveAccountInfo(int deviceId)
        {
            Log("RemoveAccountInfo");
            List<string> removeKey = new List<string>();

            foreach (KeyValuePair<string, AccountInfo> pair in accountList)
            {
                if (pair.Value.deviceId == deviceId)
                {
                    removeKey.Add(pair.Key);
                }
            }

            foreach (string key in removeKey)
            {
                Log(string.Format("RemoveAccountInfo key:{0} content:{1}", key, accountList[key]));
                accountList.Remove(key);
            }

            ResetAccountListShow();
        }

        /// <summary>
        /// Entries with an empty SaveKey are left untouched; a key that is not present is removed
        /// without error.
        /// </summary>
        public void RemoveAccountInfo(AccountInfo accountInfo)
        {
            string key = accountInfo.SaveKey;

            if (!string.IsNullOrEmpty(key))
            {
                accountList.Remove(key);
                ResetAccountListShow();
            }
        }

        /// <summary>
        /// Updates every stored entry with this username, whatever its device. Changing a field of
        /// a value is allowed during enumeration because the dictionary itself is not modified.
        /// </summary>
        public void ChangePassword(string username, string password)
        {
            Log(string.Format("ChangePassword : {0}", username));
            foreach (KeyValuePair<string, AccountInfo> pair in accountList)
            {
                if (pair.Value.username == username)
                {
                    pair.Value.password = password;
                    Log("ChangePassword target : " + pair.Key);
                }
            }
        }

        /// <summary>
        /// The result arrives in GetAccountVerifiedStatusEnd, which sets accountVerified.
        /// </summary>
        public void GetAccountVerifiedStatus()
        {
            Log("GetAccountVerifiedStatus");
            StartCoroutine(webData.ApiLobbyGetUserCommSnapshot((int)LobbyGetUserType.VerifiedStatus, GetAccountVerifiedStatusEnd));
        }

        /// <summary>
        /// Only redraws when SwitchAccount is on screen, since that is where the list is shown.
        /// </summary>
        private void ResetAccountListShow()
        {
            if (currentView == ViewLayer.SwitchAccount)
            {
                GetViewManager<SwitchAccountView>(ViewLayer.SwitchAccount).ResetAccountList();
            }
        }

        /// <summary>
        /// In Dialog mode this closes the top dialog with an OK result instead of advancing the
        /// view.
        /// </summary>
        public void NextView()
        {
            _views[currentView].ShowViewDebug(e.keyCode);

            if (!canControl)
            {
                return;
            }

            switch (controlTarget)
            {
                case ControlTarget.CurrentView:
                    _views[currentView].Next();
                    break;
                case ControlTarget.Dialog:
                    DestroyDialog(true);
                    break;
            }

        }

        /// <summary>
        /// Touch is first checked against the current view. When it is refused, an open dialog can
        /// still be closed as OK; otherwise a toast appears, asking to connect a device when Entry
        /// has none and to stop touching when one is connected.
        /// </summary>
        public void NextViewForTouch()
        {
            if (touchController.CheckTouchCanControl(currentView))
            {
                NextView();
            }
            else if (controlTarget == ControlTarget.Dialog)
            {
                DestroyDialog(true);
            }
            else
            {
                Debug.Log("Don't Touch");
                if (Entry.ins.devices.Count == 0)
                {
                    ModuleUtility.ins.CustomToast(configs.languages.pleaseConnectDevice);
                }
                else
                {
                    ModuleUtility.ins.CustomToast(configs.languages.doNotTouch);
                }
            }
        }

        /// <summary>
        /// In Dialog mode this closes the top dialog with a cancel result, which Alert dialogs
        /// ignore.
        /// </summary>
        public void PreviousView()
        {
            _views[currentView].ShowViewDebug(e.keyCode);

            if (!canControl)
            {
                return;
            }

            switch (controlTarget)
            {
                case ControlTarget.CurrentView:
                    _views[currentView].Previous();
                    break;
                case ControlTarget.Dialog:
                    DestroyDialog(false);
                    break;
            }
        }

        /// <summary>
        /// Directions reach the view only in CurrentView mode; open dialogs ignore them.
        /// </summary>
        public void Control(Direction direction)
        {
            _views[currentView].ShowViewDebug(e.keyCode);

            if (!canControl)
            {
                return;
            }

            if (controlTarget == ControlTarget.CurrentView)
            {
                _views[currentView].Control(direction);
            }
        }

        public void Exec()
        {
            _views[currentView].ShowViewDebug(e.keyCode);

            if (!canControl)
            {
                return;
            }

            if (controlTarget == ControlTarget.CurrentView)
            {
                _views[currentView].Exec();
            }
        }

        /// <summary>
        /// Switches views: the old view's coroutines are stopped before currentView changes, so
        /// work started for it cannot run on into the new view. Exit releases the native module and
        /// quits instead. Unused assets are unloaded on every call.
        /// </summary>
        public void ToView(ViewLayer target)
        {
            Resources.UnloadUnusedAssets();
            if (target == ViewLayer.Exit)
            {
                ModuleUtility.ins.Release();

                Debug.Log("Exit Game");
                Application.Quit();
            }
            else
            {
                Log("Start view " + target);

                // Input controllers are created once each, on the first switch to a view other
                // than Logo, and are kept for the rest of the run.
                if (target != ViewLayer.Logo && target != ViewLayer.Exit)
                {
                    if (inputKeyboard && keyboardController == null)
                    {
                        keyboardController = InstantiateController<StandardKeyboard>(PrefabNames.GetPrefab(PrefabNames.inputKeyboard));
                    }

                    if (inputGui && guiController == null)
                    {
                        guiController = InstantiateController<StandardGui>(PrefabNames.GetPrefab(PrefabNames.inputGui));
                    }

                    if (inputApp && appController == null)
                    {
                        appController = InstantiateController<StandardApp>(PrefabNames.GetPrefab(PrefabNames.inputApp));
                    }
                }

                // Records where GameOverview should go back to. Coming from Ads maps to Lobby, and
                // re-entering GameOverview from itself keeps the earlier back target.
                if (target == ViewLayer.GameOverview && currentView != ViewLayer.GameOverview)
                {
                    _views[target].previousView = (currentView == ViewLayer.Ads) ? ViewLayer.Lobby : currentView;
                }

                // Stop current view coroutines
                _views[currentView].StopAllCoroutines();

                // currentView is updated before StartView so the new view already sees itself as
                // current.
                currentView = target;
                _views[target].StartView();
            }
        }

        /// <summary>
        /// The values are handed to the target view before it starts so StartView can read them; an
        /// empty array leaves the view's earlier values in place.
        /// </summary>
        public void ToView(ViewLayer target, params int[] ints)
        {
            if (ints.Length > 0)
            {
                _views[target].SetInts(ints);
            }

            ToView(target);
        }

        public void ToView(ViewLayer target, params bool[] bools)
        {
            if (bools.Length > 0)
            {
                _views[target].SetBool(bools);
            }

            ToView(target);
        }

        public void ToView(ViewLayer target, params string[] strings)
        {
            if (strings.Length > 0)
            {
                _views[target].SetString(strings);
            }

            ToView(target);
        }

        /// <summary>
        /// Allowed only when jumpRecharge is on and the player is in GameList or GameOverview. The
        /// Lobby view's nextView, menu and billboard fields are preset before the switch, and
        /// GameList is also cleared when leaving from GameOverview.
        /// </summary>
        public void GotoRechargeView()
        {
            if (!configs.jumpRecharge)
            {
                return;
            }

            if (currentView != ViewLayer.GameList && currentView != ViewLayer.GameOverview)
            {
                return;
            }

            LobbyView lobbyView = GetViewManager<LobbyView>(ViewLayer.Lobby);

            lobbyView.nextView = ViewLayer.Recharge;
            lobbyView.lobbyView = LobbyMenuId.Member;
            lobbyView.billboardId = 0;
            _views[currentView].ClearView();

            if (currentView == ViewLayer.GameOverview)
            {
                _views[ViewLayer.GameList].ClearView();
            }

            ToView(ViewLayer.Recharge);
        }

        /// <summary>
        /// Maps the package name to a game id through the AllGame list. If Home already shows that
        /// id, only the modal is scheduled to close. Otherwise Home, GameList and GameOverview jump
        /// there themselves, Lobby delegates to the GameOverview view, and any other view stores
        /// the id on Home, flags a Home reload, and steps back. Without an AllGame list nothing
        /// happens.
        /// </summary>
        public void ReloadGameOverview(string packageName)
        {
            Log("ReloadGameOverview packageName:" + packageName);

            if (webData.gamelist.ContainsKey(GameListType.AllGame))
            {
                string gameId = webData.gamelist[GameListType.AllGame].GetIdWithPackageName(packageName);
                GameOverviewView gameOverview = GetViewManager<GameOverviewView>(ViewLayer.GameOverview);
                HomeView homeView = GetViewManager<HomeView>(ViewLayer.Home);

                if (homeView.gameId == gameId)
                {
                    Log("ReloadGameOverview : not need reload");
                    Invoke("DestroyChangeGameModal", configs.changeGameModalShowTime);
                    return;
                }

                Log("ReloadGameOverview gameId:" + gameId);
                if (currentView == ViewLayer.Home || currentView == ViewLayer.GameList || currentView == ViewLayer.GameOverview)
                {
                    _views[currentView].JumpToGameOverview(currentView, gameId);
                }
                else if (currentView == ViewLayer.Lobby)
                {
                    gameOverview.JumpToGameOverview(currentView, gameId);
                }
                else
                {
                    GetViewManager<HomeView>(ViewLayer.Home).gameId = gameId;
                    GetViewManager<HomeView>(ViewLayer.Home).isReloadHome = true;
                    _views[currentView].Previous();
                }
            }
        }

        /// <summary>
        /// Puts input into ChangeLaunchGame mode and shows one modal, reused if it already exists.
        /// Each early exit schedules DestroyChangeGameModal after changeGameModalShowTime seconds,
        /// because that call is what returns input to the current view.
        /// </summary>
        public void ChangeLaunchGame(string packageName)
        {
            Debug.Log(string.Format("ChangeLaunchGame : {0}", packageName));
            controlTarget = ControlTarget.ChangeLaunchGame;
            Debug.Log("ControlTarget = ChangeLaunchGame");

            if (!changeGameModal)
            {
                changeGameModal = (Transform)Instantiate(PrefabNames.GetPrefab(PrefabNames.changeGameModal));
            }

            if (currentView != ViewLayer.GameOverview && currentView != ViewLayer.GameList)
            {
                Debug.Log("ChangeLaunchGame : current view is not GameOverview View or gameList view");
                Invoke("DestroyChangeGameModal", configs.changeGameModalShowTime);
                return;
            }

            if (!webData.gamelist.ContainsKey(GameListType.AllGame))
            {
                Debug.Log("ChangeLaunchGame : no game list");
                Invoke("DestroyChangeGameModal", configs.changeGameModalShowTime);
                return;
            }

            GameOverviewView gameOverview = GetViewManager<GameOverviewView>(ViewLayer.GameOverview);

            // When the game is not in the list, GameList is cleared and GameOverview is sent back
            // with Lobby as its target.
            if (string.IsNullOrEmpty(webData.gamelist[GameListType.AllGame].GetIdWithPackageName(packageName)))
            {
                Debug.Log(string.Format("ChangeLaunchGame : game list does not include the game -> {0}", packageName));
                Invoke("DestroyChangeGameModal", configs.changeGameModalShowTime);
                GetViewManager<GameListView>(ViewLayer.GameList).ClearView();
                gameOverview.previousView = ViewLayer.Lobby;
                gameOverview.Previous();
            }
            else
            {
                ReloadGameOverview(packageName);
            }
        }

        /// <summary>
        /// controlTarget is reset only when a modal exists, so a second delayed call does nothing.
        /// </summary>
        public void DestroyChangeGameModal()
        {
            if (changeGameModal)
            {
                Destroy(changeGameModal.gameObject);
                controlTarget = ControlTarget.CurrentView;
                Debug.Log("ControlTarget = CurrentView");
            }
        }

        #region Utility
        /// <summary>
        /// Every controller gets a reference back to this Core so it can forward input here.
        /// </summary>
        private T InstantiateController<T>(Transform prefab)
            where T : BaseInput
        {
            T _class = ((Transform)Instantiate(prefab)).GetComponent<T>();
            _class.core = this;
            return _class;
        }

        public void PlayAudio(AudioName audioName)
        {
            _audios[audioName].Play();
        }
        /// <summary>
        /// With replay false, a sound already playing is left alone rather than restarted; an
        /// unknown name throws KeyNotFoundException.
        /// </summary>
        public void PlayAudio(AudioName audioName, bool replay)
        {
            if (replay || !_audios[audioName].isPlaying)
            {
                _audios[audioName].Play();
            }
        }

        #region GetViewManager
        /// <summary>
        /// Throws KeyNotFoundException for an unregistered layer and InvalidCastException if the
        /// view there is not a T.
        /// </summary>
        public T GetViewManager<T>(ViewLayer viewLayer)
            where T : View
        {
            return (T)_views[viewLayer];
        }
        #endregion
        #region Dialog
        public void ShowDialog(string title, string content)
        {
            ShowDialog(title, content, DialogType.Confirm);
        }

        /// <summary>
        /// The newest dialog is pushed and shown at once; earlier ones wait underneath and come
        /// back as DestroyDialog pops. The dialog is tied to the view that is current when it
        /// opens.
        /// </summary>
        public void ShowDialog(string title, string content, DialogType type)
        {
            canControl = true;
            if (!dialog)
            {
                dialog = ((Transform)Instantiate(PrefabNames.GetPrefab(PrefabNames.dialog))).GetComponent<Dialog>();
            }

            controlTarget = ControlTarget.Dialog;

            DialogInfo tmp = new DialogInfo()
            {
                title = title,
                content = content,
                type = type
            };
            dialogInfo.Add(tmp);

            dialog.View = _views[currentView];
            dialog.SetContent(tmp);

            Log(string.Format("ShowDialogs title: {0} content: {1} type: {2} idx: {3}", title, content, type, dialogInfo.Count - 1));
        }
        #endregion

        /// <summary>
        /// Only the views listed here reload their images; for any other view the call does
        /// nothing.
        /// </summary>
        public void ReloadViewImage()
        {
            Log(string.Format("ReloadViewImage currentView:{0}", currentView));
            if (currentView == ViewLayer.Lobby)
            {
                GetViewManager<LobbyView>(ViewLayer.Lobby).ReloadAd();
                GetViewManager<LobbyView>(ViewLayer.Lobby).ReLoadtest();
            }
            else if (currentView == ViewLayer.GameList)
            {
                GetViewManager<GameListView>(ViewLayer.GameList).ResetImages();
            }
            else if (currentView == ViewLayer.GameOverview)
            {
                GetViewManager<GameOverviewView>(ViewLayer.GameOverview).loadImg();
            }
            else if (currentView == ViewLayer.Welcome)
            {
                GetViewManager<Welcome>(ViewLayer.Welcome).ReLoadWelcome();
            }
            else if (currentView == ViewLayer.Connect)
            {
                GetViewManager<ConnectView>(ViewLayer.Connect).ReLoadConnect();
            }      
        }

        /// <summary>
        /// One-shot handler: it removes itself from onLoadGameListEnd each time it runs, so it must
        /// be added again for every load it should follow.
        /// </summary>
        public void RefreshGameoverViewBtn(GameListType type)
        {
            if (currentView == ViewLayer.GameOverview)
            {
                GetViewManager<GameOverviewView>(ViewLayer.GameOverview).gameoverview.refreshButton();
            }

            webData.onLoadGameListEnd -= ins.RefreshGameoverViewBtn;
        }

        /// <summary>
        /// Floors the point value to two decimals. Example: 1 point at amountRate 3 gives 0.333,
        /// times 100 is 33.3, floored to 33, times 0.01 gives 0.33. With amountRate 1000, 12345
        /// points give 12.34.
        /// </summary>
        public float GetRenminbi(int dyPoint)
        {
            return Mathf.Floor(((float)dyPoint / amountRate) * 100f) * 0.01f;
        }
        #endregion

        #region Dialog
        /// <summary>
        /// Pops the top dialog. A cancel on an Alert is refused and leaves the stack untouched.
        /// With more than one entry, the one beneath is shown before the top is removed; with one
        /// entry, the Dialog object is destroyed and input returns to the view. The current view
        /// then receives the OK or cancel result through SetBool.
        /// </summary>
        private void DestroyDialog(bool isOkey)
        {
            if (dialogInfo.Count > 0)
            {
                int last = dialogInfo.Count - 1;

                if (!isOkey && dialogInfo[last].type == DialogType.Alert)
                {
                    // Current Dialog type does not permit close Dialog
                    return;
                }
                else if (dialogInfo.Count > 1)
                {
                    int current = last - 1;
                    dialog.SetContent(dialogInfo[current]);
                }
                else
                {
                    DestroyImmediate(dialog.gameObject);
                    controlTarget = ControlTarget.CurrentView;
                }

                dialogInfo.RemoveAt(last);

                _views[currentView].SetBool(new bool[] { isOkey });

                Log(string.Format("DestroyDialogInfoLast resultCount: {0}", dialogInfo.Count));
            }
            else
            {
                Log("DestroyDialogInfoLast no info");
            }
        }
        #endregion

        /// <summary>
        /// Applies one ratio to the cameras enabled at Start; cameras enabled later keep their own
        /// aspect.
        /// </summary>
        private void AllCameraAdjustAspectRatio()
        {
            float ratio = aspect.Ratio;
            foreach (Camera cam in Camera.allCameras)
            {
                cam.aspect = ratio;
            }
        }

        public static void Log(object msg)
        {
            Log(msg, LogType.Log);
        }

        /// <summary>
        /// Maps Unity log types onto the three Debug calls; Exception and Assert are written as
        /// errors.
        /// </summary>
        public static void Log(object msg, LogType type)
        {
            if (type == LogType.Log)
            {
                Debug.Log(msg);
            }
            else if (type == LogType.Warning)
            {
                Debug.LogWarning(msg);
            }
            else if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
            {
                Debug.LogError(msg);
            }
        }

        /// <summary>
        /// 传入一个字符串返回一个加密后的字符串
        /// </summary>
        public static string MD5(string source)
        {
            // Each of the 16 digest bytes becomes two lowercase hex digits, so the result is
            // always 32 characters; the input is encoded as UTF-8 first.
            System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(source));
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("x2"));
            }

            return sb.ToString();
        }

        public static string UnixTimeToString(string format, long unixTime)
        {
            // unixTime is in milliseconds and is cut to whole seconds by integer division, so 1999
            // adds one second. Eight hours are added to the Unix epoch, so the text shows UTC+8
            // time.
            DateTime time = new DateTime(1970, 1, 1, 0, 0, 0).AddHours(8).AddSeconds(unixTime / 1000);
            return time.ToString(format);
        }

        private void SaveLogFile(string logString, string stackTrace, LogType type)
        {
        }

        /// <summary>
        /// Log callback. Only the first Error or Exception leads to a dialog, and messages
        /// containing "EGL" are skipped. hadError is set before Debug.LogError because that call
        /// re-enters this callback, which then returns at once. The handler added here quits the
        /// app whichever button is pressed.
        /// </summary>
        private void AndroidErrorDailog(string logString, string stackTrace, LogType type)
        {
            if (hadError)
            {
                return;
            }

            if (type != LogType.Error && type != LogType.Exception)
            {
                return;
            }

            if (logString.IndexOf("EGL") > -1)
            {
                return;
            }

            hadError = true;
            Entry.ins.OnAndroidDailogCallback += OnAndroidDailogErrorQuitApp;
            Debug.LogError("AndroidError: " + string.Format("logString : {0} stackTrace : {1}", logString, stackTrace));
            ModuleUtility.ins.AndroidDialog(Languages.dialogSystemErrorTitle, Languages.dialogSystemErrorShutdown, Languages.dialogButtonOkey);
        }

        private void OnAndroidDailogQuitApp(AndroidDialogReturn status)
        {
            if (status == AndroidDialogReturn.UNITY_ALERTDIALOG_LEFTCLICK)
            {
                Log("Application Quit");
                ModuleUtility.ins.Release();
                Application.Quit();
            }

            Entry.ins.OnAndroidDailogCallback -= OnAndroidDailogQuitApp;
        }

        /// <summary>
        /// The handler removes itself after requesting the quit.
        /// </summary>
        private void OnAndroidDailogErrorQuitApp(AndroidDialogReturn status)
        {
            Log("Quit Application from error dailog");
            ModuleUtility.ins.Release();
            Application.Quit();
            Entry.ins.OnAndroidDailogCallback -= OnAndroidDailogErrorQuitApp;
        }

        #region Callback Methods
        /// <summary>
        /// A null, empty or non-Complete response is thrown as an exception so the catch can handle
        /// every failure in one place. loginStatus stays None unless the response parsed, so the
        /// password-error text appears only when the server reports PasswordError.
        /// </summary>
        public void UserSignInEnd(AccountInfo accountInfo, string json)
        {
            Log(string.Format("UserSignInEnd {0}\n{1}", accountInfo, json));
            ConnectStatus loginStatus = ConnectStatus.None;
            try
            {
                if (json == null)
                {
                    throw new Exception("UserSignInEnd json is null");
                }

                SimpleJSON.JSONNode res = SimpleJSON.JSONNode.Parse(json);

                if (res == null || res.Count == 0)
                {
                    throw new Exception("Sign in response empty");
                }

                loginStatus = (ConnectStatus)res[configs.webDataKeys.responseStatus].AsInt;

                if (loginStatus != ConnectStatus.Complete)
                {
                    throw new Exception(string.Format("Sign in failed : {0}\n{1}", loginStatus, accountInfo));
                }

                // Saved credentials are what AutoUserSignIn reads on the next start.
                PlayerPrefs.SetString(configs.webDataKeys.prefKeyUsername, accountInfo.username);
                PlayerPrefs.SetString(configs.webDataKeys.prefKeyPassword, accountInfo.password);
                
                // Drops any earlier lobby entry, then re-keys this account as the lobby device, so
                // at most one lobby entry remains.
                RemoveAccountInfo(AccountInfo.LOBBY_DEVICEID);
                accountInfo.deviceId = AccountInfo.LOBBY_DEVICEID;
                string key = accountInfo.SaveKey;

                if (accountList.ContainsKey(key))
                {
                    accountList[key] = accountInfo;
                }
                else
                {
                    accountList.Add(key, accountInfo);
                }

                // Keep-alive starts with the new dyid and token; isAlive is set so
                // UpdateMemberInfo keeps the session rather than clearing it.
                SetAccount(res[configs.webDataKeys.responseDyid], res[configs.webDataKeys.responseTokey], accountInfo.username);
                ModuleUtility.ins.LobbyAliveStart(dyid, token);
                isAlive = true;
                UpdateMemberInfo();

                Log(string.Format("User sign in complete : {0}", accountInfo));

                if (currentView == ViewLayer.Home)
                {
                    // Game permissions are reloaded whenever the Home view object exists, so its
                    // buttons match the new account.
                    StartCoroutine(webData.LoadGamePermission(GetViewManager<HomeView>(ViewLayer.Home).viewObj.refreshButton));
                }
                else if (GetViewManager<HomeView>(ViewLayer.Home).viewObj!=null) 
                {
                    StartCoroutine(webData.LoadGamePermission(GetViewManager<HomeView>(ViewLayer.Home).viewObj.refreshButton));
                 }

                if (OnUserSignInEndComplete != null)
                {
                    OnUserSignInEndComplete();
                }

                GetAccountVerifiedStatus();
            }
            catch (Exception e)
            {
                Log(e.Message, LogType.Warning);
                Log(e.StackTrace, LogType.Warning);
                // Clearing lobbyAccount lets AutoUserSignIn or a new UserSignIn try again.
                lobbyAccount = null;
                if (currentView == ViewLayer.SwitchAccount)
                {
                    if (OnUserSignInEndComplete != null)
                    {
                        OnUserSignInEndComplete();
                    }
                }
                if (!accountInfo.notShowErr)
                {
                    ShowDialog(Languages.dialogErrorTitle, loginStatus == ConnectStatus.PasswordError ? Languages.dialogPasswordError : Languages.dialogSignInFail, DialogType.Alert);
                }
                else
                {
                    Log(string.Format("AutoSignIn failed: {0}", accountInfo));
                }
            }

            // Runs after both outcomes: the silent-error flag applies to one attempt only, and
            // signing is released so the next sign-in can start.
            accountInfo.notShowErr = false;

            signing = false;

            // A GameList showing anything other than AllGame depends on the account, so the top
            // dialog is closed as OK and the player goes back to Lobby.
            if (currentView == ViewLayer.GameList && GetViewManager<GameListView>(ViewLayer.GameList).type != GameListType.AllGame)
            {
                DestroyDialog(true);
                _views[currentView].ClearView();
                ToView(ViewLayer.Lobby);
            }

            if (currentView == ViewLayer.GameOverview && GetViewManager<GameOverviewView>(ViewLayer.GameOverview).gameoverview != null)
            {
                GetViewManager<GameOverviewView>(ViewLayer.GameOverview).gameoverview.refreshButton();
            }
        }

        /// <summary>
        /// Reads the credentials flag of the first conditions entry as a bool. Any parse or lookup
        /// failure is logged and leaves accountVerified unchanged.
        /// </summary>
        public void GetAccountVerifiedStatusEnd(params object[] pars)
        {
            string msg = pars[0].ToString();
            Debug.Log(string.Format("GetAccountVerifiedStatusEnd: {0}", msg));

            try
            {
                SimpleJSON.JSONNode res = SimpleJSON.JSONNode.Parse(msg);

                if (res == null || res.Count == 0)
                {
                    throw new Exception("Get Account Verified Status is empty");

                }
                accountVerified = res[configs.webDataKeys.responseSnapshotConditionslist][0][configs.webDataKeys.responseSnapshotCredentials].AsBool;
                UpdateMemberInfo();
            }
            catch (Exception e)
            {
                Debug.LogWarning(e.Message);
                Debug.LogWarning(e.StackTrace);
            }
        }

        public void GetAmountListEnd(params object[] pars)
        {
            WWW www = (WWW)pars[0];
            Debug.Log(string.Format("GetAmountList :{0}", www.text));

            try
            {
                SimpleJSON.JSONNode res = SimpleJSON.JSONNode.Parse(www.text);

                if (res == null || res.Count == 0)
                {
                    throw new Exception("GetAmoutList is empty");
                }

                amountRate = res[configs.webDataKeys.responseAmountRate].AsInt;
            }
            catch (Exception e)
            {
                Debug.LogWarning(e.Message);
                Debug.LogWarning(e.StackTrace);
                return;
            }
        }
        #endregion

        #region PrivateMethods

        private void _OnSmartTvStart()
        {
        }
        #endregion

        #endregion
    }
}
