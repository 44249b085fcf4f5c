/*
 * Runs the lobby's home screen: StartView either re-shows a home view that already exists or tears
 * it down and starts loading, then, once the game list is ready, resolves gameId, fetches that
 * game's overview and, when needed, its permission, and finishes in Init, which builds the
 * prefabs. Next acts on the focused button and stores it in clickType. SetBool later reads
 * clickType to confirm or cancel a monthly-rent purchase, and OnBuyGame reports the purchase
 * result. gameId, clickType and the three prefab references (viewObj, themeText, lobbyPhonesGUI)
 * are shared by all these paths, and LeaveHomeRemove clears the references so the next Init
 * creates the prefabs again.
 */
using System.Collections;
using System.Collections.Generic;
using PribeLor.SmartTvLobby;
using PribeLor.SmartTvLobby.AnimEvent;
using PribeLor.SmartTvLobby.Controller;
using PribeLor.SmartTvLobby.Loading;
using PribeLor.SmartTvLobby.Lobby;
using PribeLor.SmartTvLobby.PhoneControl;
using PribeLor.SmartTvLobby.Serializable;
using PribeLor.SmartTvLobby.Settings;
using UnityEngine;

namespace PribeLor.SmartTvLobby.Manager
{
    public class HomeView : View
    {
        /// <summary>
        /// Id of the game shown on the home screen. StartView fills it from the host package name
        /// on the first open, and SetString replaces it.
        /// </summary>
        public string gameId;
        /// <summary>
        /// Set to false after the first StartView, so the package-name lookup runs once and a
        /// gameId set later through SetString is kept.
        /// </summary>
        private bool isFirstOpenHome = true;
        /// <summary>
        /// Button chosen in Next, read again in SetBool and reset to None after a purchase is
        /// submitted or finished.
        /// </summary>
        private GameButtonType clickType;
        Dictionary<int, PhoneIcon> phoneIcon = new Dictionary<int, PhoneIcon>();
        private ThemeText themeText;
        private LobbyPhonesGUI lobbyPhonesGUI;
        public Homeview viewObj;
        /// <summary>
        /// When true, the next StartView destroys the current view objects and rebuilds them
        /// instead of only re-showing them.
        /// </summary>
        public bool isReloadHome;
        public bool isNetworkUnusual;
        private bool adBillboardLoaded;
        /// <summary>
        /// Set when a startup error dialog has already been shown, so Init does not add a second
        /// "no game id" dialog over it.
        /// </summary>
        private bool isFirstShowNoGameIdDialoged;

        /// <summary>
        /// Longest account name shown unchanged. A 30-character name shows as its first 24
        /// characters followed by "..".
        /// </summary>
        public int accountLength = 25;
        public int verifiedAccountLength = 20;

        private bool IsLoading
        {
            get { return !adBillboardLoaded; }
        }

        private void Awake()
        {
            OnAllLoadEnd += _OnAllLoadEnd;
        }

        public override void StartView()
        {
            // Fast path: the view was already built and no reload is asked for, so only the info
            // panel and buttons are shown again, with the buttons delayed 0.01 s through Invoke.
            if (viewObj && !isReloadHome)
            {
                viewObj.homeInformation.SetActive(true);
                Invoke("ShowBtn", 0.01f);
                return;
            }

            if (isReloadHome)
            {
                LeaveHomeRemove();
                isReloadHome = false;
            }

            ShowLoading();

            // While the game list is still loading, this only records that the loading screen is
            // up and returns. The load is taken up again later, unless the list has already timed
            // out.
            if (WebData.IsWaitGameListLoading)
            {
                if (!WebData.IsWaitShowLoadingDone)
                    WebData.IsWaitShowLoadingDone = true;

                if(!WebData.IsLoadGameListTimeout)
                    return;
            }

            // On timeout the quit alert is shown, but the method keeps going and still tries to
            // load the overview below.
            if (WebData.IsLoadGameListTimeout)
            {
                Core.Log("HomeView getGameList Timeout and open a dialog to Quit");
                isFirstShowNoGameIdDialoged = true;
                Core.ins.ShowDialog(core.configs.languages.dialogErrorTitle, core.configs.languages.LoadGameListTimeout, DialogType.Alert);
            }

            if (isFirstOpenHome)
            {
                // Maps the host app's package name to a game id in the all-games list. This runs
                // only on the first open.
                gameId = WebData.gamelist[GameListType.AllGame].GetIdWithPackageName(ModuleUtility.ins.GetPackageNameFromGame());
                isFirstOpenHome = false;
            }

            core.AutoUserSignIn();

            // The overview request ends in OnLoadGameOverviewEnd, which leads to Init.
            StartCoroutine(WebData.LoadGameOverview(gameId, OnLoadGameOverviewEnd));

            OnAllLoadEnd();

        }

        private void ShowBtn()
        {
            viewObj.ShowButtons(true);
        }

        public override void Next()
        {
            // Input is ignored while the home animation plays, so a press cannot act on buttons
            // that are still moving.
            if (viewObj.animation.isPlaying)
                return;

            core.PlayAudio(AudioName.Click);
            clickType = viewObj.ButtonType;
            Core.Log("Click button " + clickType);

            // Start launches only if at least one phone device is connected. Otherwise it shows a
            // toast for 3500, tears the home view down and goes to the Connect view.
            if (clickType == GameButtonType.Start)
            {
                // Check device
                if (Entry.ins.devices.Count > 0)
                {
                    LaunchGame();
                }
                else
                {
                    clickType = GameButtonType.ToConnect;
                    ModuleUtility.ins.CustomToast(core.configs.languages.rechargeNoDevice, 3500);
                    LeaveHomeRemove();
                    core.ToView(ViewLayer.Connect);
                }
            }
            else if (clickType == GameButtonType.Rated)
                core.ToView(ViewLayer.Rated);
            else if (clickType == GameButtonType.Download || clickType == GameButtonType.NeedUpdate || clickType == GameButtonType.NeedUpdateModule)
                ModuleUtility.ins.DownloadAPKandInstall(gameId);
            else if (clickType == GameButtonType.MonthlyRent || clickType == GameButtonType.Deadline)
            {
                viewObj.homeInformation.SetActive(false);
                viewObj.ShowButtons(false);
                // Dialog body: the game name on one line and the formatted monthly price on the
                // next. The answer is handled in SetBool through the stored clickType.
                var buyText = string.Format("{0}\n{1}", WebData.gameOverviews[gameId].name, string.Format(Languages.monthlyRentPrice, WebData.gameOverviews[gameId].price));

                // The converted-currency note is appended only when a positive conversion rate is
                // set.
                if (core.amountRate > 0)
                {
                    buyText += string.Format(Languages.gamePriceCommentRenminbi, core.GetRenminbi(WebData.gameOverviews[gameId].price));
                }

                Core.ins.ShowDialog(Languages.monthlyRentQ, buyText);
            }
            else if (clickType == GameButtonType.Remove)
                ModuleUtility.ins.RemoveAPK(WebData.gamelist[GameListType.AllGame].GetContent(gameId).packageName);
            else if (clickType == GameButtonType.Recharge)
            {
                viewObj.homeInformation.SetActive(false);
                viewObj.ShowButtons(false);
                core.ToView(ViewLayer.Recharge);
            }
            else if (clickType == GameButtonType.RechargeRecord)
            {
                viewObj.homeInformation.SetActive(false);
                viewObj.ShowButtons(false);
                core.ToView(ViewLayer.PurchaseRecord);
            }
            else if (clickType == GameButtonType.SwitchAccount)
            {
                viewObj.homeInformation.SetActive(false);
                viewObj.ShowButtons(false);
                core.ToView(ViewLayer.SwitchAccount);
            }
            else if (clickType == GameButtonType.ToConnect)
            {
                LeaveHomeRemove();
                core.ToView(ViewLayer.Connect);
            }

            // Runs after every branch, including a click that matches no button, and turns touch
            // control back on 0.5 s later.
            StartCoroutine(WaitNexted());
        }

        IEnumerator WaitNexted()
        {
            yield return new WaitForSeconds(0.5f);
            TouchController.ins.touchCanControl = true;
        }

        /// <summary>
        /// Back on the home screen exits the application after releasing the module utility.
        /// </summary>
        public override void Previous()
        {
            ModuleUtility.ins.Release();
            Debug.Log("Exit Game");
            Application.Quit();
        }

        public override void Control(Direction direction)
        {
            viewObj.FocusButton(direction);
        }

        public override void ShowViewDebug()
        {
            ShowViewDebug(KeyCode.None);
        }

        public override void ShowViewDebug(KeyCode keyCode)
        {

        }

        /// <summary>
        /// Builds the home screen once the overview and permission data are in. Bundled games are
        /// installed first, for any preloaded game whose state is NeverInstall.
        /// </summary>
        private void Init()
        {
            Core.Log("Homeview Init");
            // Preloaded games are checked one by one. A game is skipped when it is in any state
            // other than NeverInstall, or when copying its bundled APK returns no path.
            for (int i = 0; i < core.configs.preloadedGame.games.Length; i++)
            {
                if (ModuleUtility.ins.IsGameState(core.configs.preloadedGame.games[i].id, core.configs.preloadedGame.games[i].packageName) != GameExistStatus.NeverInstall)
                    continue;


                string apkPath = core.configs.preloadedGame.CopyToLocal(i);
                if (string.IsNullOrEmpty(apkPath)) continue;

                ModuleUtility.ins.InstallAPKFromPath(apkPath);
            }

            HideLoading();
            OnAllLoadEnd -= Init;
            // Warns only once, and not when StartView already showed the timeout dialog.
            if (string.IsNullOrEmpty(gameId) && !isFirstShowNoGameIdDialoged)
            {
                Core.ins.ShowDialog(core.configs.languages.dialogErrorTitle, core.configs.languages.noGameID, DialogType.Alert);
                isFirstShowNoGameIdDialoged = true;
            }
            core.PlayAudio(AudioName.BackgroundMusic, false);

            // themeText is null after LeaveHomeRemove or on the first run. In that case the home
            // prefab and its theme text are created again.
            if (!themeText)
            {
                Core.Log("Homeview Init viewObj");
                viewObj = InstantiateAnimEvent<Homeview>(PrefabNames.GetPrefab(PrefabNames.homeView));
                // The overview content is bound only when a game id is known, because the
                // dictionary lookup needs a key.
                if (!string.IsNullOrEmpty(gameId))
                    viewObj.Content = WebData.gameOverviews[gameId];

                themeText = viewObj.transform.GetComponent<ThemeText>();
                themeText.SetKeys(Languages.appKeySelect, Languages.appKeyQuit);
                themeText.SetTvName();
                themeText.SetOem(Core.ins.OemCode);
            }

            if (!lobbyPhonesGUI)
            {
                lobbyPhonesGUI = ((Transform)GameObject.Instantiate(PrefabNames.GetPrefab(PrefabNames.lobbyPhones))).GetComponent<LobbyPhonesGUI>();
            }
            SetMemberInfo();

            ShowViewDebug();

        }

        /// <summary>
        /// Both phone-icon calls do nothing until Init has created lobbyPhonesGUI, or after
        /// LeaveHomeRemove has destroyed it.
        /// </summary>
        public void AddPhoneIcon(int idx, DeviceHolder device)
        {
            if (lobbyPhonesGUI) lobbyPhonesGUI.ShowDevice(idx, device);
        }

        public void RemovePhoneIcon(int idx)
        {
            if (lobbyPhonesGUI) lobbyPhonesGUI.HideDevice(idx);
        }

        public void SetMemberInfo()
        {
            // When logged in, shows the account name, shortened past accountLength, and the point
            // balance. When logged out, shows the not-logged-in text and "0". Both branches do
            // nothing before themeText exists.
            if (core.isAlive)
            {
                var account = core.currentAccount;
                if (themeText)
                {
                    themeText.account.text = account.Length > accountLength ?
                         account.Substring(0, accountLength - 1) + ".." : account;
                    themeText.dyPoint.text = core.dyPoint.ToString();
                }
            }
            else
            {
                if (themeText)
                {
                    themeText.account.text = Languages.notLoggedIn;
                    themeText.dyPoint.text = "0";
                }
            }

        }

        private void ClearPhoneIcon()
        {
            // Calls Out on each tracked icon before the dictionary is emptied.
            foreach (var lobbyIcon in phoneIcon)
                lobbyIcon.Value.Out();
            phoneIcon.Clear();
        }

        private PhoneIcon InstantiatePhoneIcon(int idx, string os)
        {
            // Only the exact string "Android" picks the Android icon prefab. Any other value, null
            // included, gets the iPhone prefab.
            return ((Transform)GameObject.Instantiate(PrefabNames.GetPrefab(os == "Android" ?
                    PrefabNames.lobbyIconAndroid : PrefabNames.lobbyIconIPhone))).GetComponent<PhoneIcon>();
        }

        /// <summary>
        /// Destroys the three home objects at once rather than at frame end, so a ToView that
        /// follows at once does not find them. The null checks let it run when some were never
        /// built.
        /// </summary>
        public void LeaveHomeRemove()
        {
            if (themeText) GameObject.DestroyImmediate(themeText.gameObject);
            if (lobbyPhonesGUI) GameObject.DestroyImmediate(lobbyPhonesGUI.gameObject);
            if (viewObj) GameObject.DestroyImmediate(viewObj.gameObject);
        }

        public override void JumpToGameOverview(ViewLayer currentView, string gameId)
        {
            base.JumpToGameOverview(currentView, gameId);
            LeaveHomeRemove();
            core.ToView(ViewLayer.Home, new string[] { gameId });
        }

        public void RefreshHomeView()
        {
            LeaveHomeRemove();
            core.ToView(ViewLayer.Home);
        }

        private void _OnAllLoadEnd()
        {
            Core.Log(Log.lobbyDataLoaded);
        }

        //Callback//
        public void OnLoadGameOverviewEnd()
        {
            // If the game is missing from the overviews or from the all-games list, the home
            // screen is still built, without a game.
            if (!WebData.gameOverviews.ContainsKey(gameId) || !WebData.gamelist[GameListType.AllGame].IsGameExist(gameId))
            {
                Debug.Log("Has No Game:" + gameId);
                HideLoading();
                Init();
            }
            else
            {
                // The permission is fetched only if it has never been requested (status None).
                // Otherwise Init runs at once.
                if (WebData.gamePermissionStatus == ConnectStatus.None)
                {
                    StartCoroutine(WebData.LoadGamePermission(Init));
                }
                else Init();
            }
        }

        protected override void OnFocus()
        {
            // Buttons are refreshed, and control is given back, only while Home is the current
            // view.
            if (viewObj != null && core.currentView == ViewLayer.Home)
            {
                viewObj.refreshButton();
            }
            if (core.currentView == ViewLayer.Home)
            {
                core.canControl = true;
            }
        }

        private void LaunchGame()
        {
            Debug.Log(string.Format("LaunchGame : {0}", gameId));
            var content = WebData.gamelist[GameListType.AllGame].GetContent(gameId);
            // The game is added to the recent list only if that list has finished loading and does
            // not already hold it, so it is never added twice.
            if (WebData.gamelist.ContainsKey(GameListType.Recent) && WebData.gamelist[GameListType.Recent].status == ConnectStatus.Complete && !WebData.gamelist[GameListType.Recent].IsGameExist(gameId))
            {
                WebData.gamelist[GameListType.Recent].addContent(content);
            }

            // Full games on the matching OEM code always launch with the last argument true.
            if (core.configs.gameOverviews.IsOemFullGame(content.id) && core.OemCode == core.configs.obdalinOemCode)
            {
                Core.Log(string.Format("Launch Game packageName:{0}", content.packageName));
                ModuleUtility.ins.LaunchGame(content.id, content.packageName, content.name, true);
            }
            else
            {
                var permission = WebData.getGamePermission(gameId).permission;
                var priceType = WebData.gameOverviews[gameId].priceType;
                // Otherwise the last argument is true when the player holds a monthly rent or the
                // price type is not "Y". For example, priceType "Y" with any other permission
                // gives false.
                var isLaunch = permission == PermissionType.MonthlyRent || priceType != "Y";

                Core.Log(string.Format("Launch Game packageName:{0} launchType:{1} permission:{2} priceType:{3}", content.packageName, isLaunch, permission, priceType));
                ModuleUtility.ins.LaunchGame(gameId, content.packageName, content.name, isLaunch);
            }

            
        }

        public override void SetString(string[] strings)
        {
            Core.Log(string.Format("HomeView input string : {0}", strings[0]));
            // Takes the first element only. The array must hold at least one entry.
            gameId = strings[0];
        }

        public override void SetBool(params bool[] bools)
        {
            // A pending network-error flag comes first: it is cleared, the permission is reloaded,
            // and the view is rebuilt through RefreshHomeView.
            if (isNetworkUnusual)
            {
                Debug.Log("IsNetworkUnusual");
                isNetworkUnusual = false;
                StartCoroutine(WebData.LoadGamePermission(RefreshHomeView));
                return;
            }

            // After a game-list timeout, any answer quits the application.
            if (WebData.IsLoadGameListTimeout)
            {
                // Quit Game
                ModuleUtility.ins.Release();
                Application.Quit();
                return;
            }

            switch (clickType)
            {
                case GameButtonType.Start:
                    Debug.Log("GameOverviewView click Start button alert to setBool");
                    break;
                
                case GameButtonType.MonthlyRent:
                case GameButtonType.Deadline:
                    // bools[0] true confirms the rent and sends the purchase, whose result comes
                    // back in OnBuyGame. False restores the panel and buttons that Next hid.
                    if (bools[0])
                    {
                        Core.Log("submit monthly rent");
                        ShowLoading();
                        StartCoroutine(WebData.BuyGame(gameId, OnBuyGame));
                        clickType = GameButtonType.None;
                    }
                    else
                    {
                        viewObj.homeInformation.SetActive(true);
                        viewObj.ShowButtons(true);
                        Core.Log("cancel monthly rent");
                    }
                    break;
                // With no pending action, the answer only brings back the hidden panel and
                // buttons.
                case GameButtonType.None:
                    viewObj.homeInformation.SetActive(true);
                    viewObj.ShowButtons(true);
                    break;
            }


        }

        public void OnBuyGame(bool status, int balance)
        {
            HideLoading();
            // On success, the dialog shows the name, price and remaining points. The new balance
            // is stored and the permission is reloaded before the buttons are refreshed.
            if (status)
            {
                var buyText = string.Format(Languages.monthlyRentPrice, WebData.gameOverviews[gameId].price);

                // As in Next, the currency note is added only when a positive conversion rate is set.
                if (core.amountRate > 0)
                {
                    buyText += string.Format(Languages.gamePriceCommentRenminbi, core.GetRenminbi(WebData.gameOverviews[gameId].price));
                }

                var comment = string.Format("{0}\n{1}\n{2}{3}", WebData.gameOverviews[gameId].name, buyText, Languages.dyPointLeft, balance);

                Core.ins.ShowDialog(Languages.buyGameSucces , comment, DialogType.Alert);

                Core.ins.dyPoint = balance;
                Core.ins.UpdateMemberInfo();
                StartCoroutine(WebData.LoadGamePermission(viewObj.refreshButton));
            }
            else
            {
                // A negative balance is the signal for too few points. Any other failure shows the
                // error title with an empty message.
                if (balance < 0)
                {
                    Core.ins.ShowDialog(Languages.buyGameError, Languages.dyPointNotEnough, DialogType.Alert);
                }
                else
                {
                    Core.ins.ShowDialog(Languages.buyGameError, string.Empty, DialogType.Alert);
                }
            }
            clickType = GameButtonType.None;   
        }
    }

}
