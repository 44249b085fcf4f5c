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
    /// <summary>
    /// Home lobby view. Shows the selected game and the account with its point balance, and routes
    /// button presses to launch, download, rent, remove, recharge and the other views.
    /// </summary>
    public class HomeView : View
    {
        public string gameId;
        private bool isFirstOpenHome = true;
        private GameButtonType clickType;
        Dictionary<int, PhoneIcon> phoneIcon = new Dictionary<int, PhoneIcon>();
        private ThemeText themeText;
        private LobbyPhonesGUI lobbyPhonesGUI;
        public Homeview viewObj;
        public bool isReloadHome;
        public bool isNetworkUnusual;
        private bool adBillboardLoaded;
        private bool isFirstShowNoGameIdDialoged;

        public int accountLength = 25;
        public int verifiedAccountLength = 20;

        /// <summary>
        /// Only the billboard flag is consulted, so loading counts as finished once that flag is
        /// set, whatever else is still pending.
        /// </summary>
        private bool IsLoading
        {
            get { return !this.adBillboardLoaded; }
        }

        private void Awake()
        {
            this.OnAllLoadEnd += this._OnAllLoadEnd;
        }

        public override void StartView()
        {
            // A home object already exists and no reload was asked for, so the existing one is
            // reused instead of being rebuilt. The buttons are shown a moment later through
            // Invoke.
            if (this.viewObj && !isReloadHome)
            {
                viewObj.homeInformation.SetActive(true);
                this.Invoke("ShowBtn", 0.01f);
                return;
            }

            if (this.isReloadHome)
            {
                // A reload destroys the old home objects first, so the Init path below builds
                // fresh ones instead of finding them still present.
                this.LeaveHomeRemove();
                this.isReloadHome = false;
            }

            ShowLoading();

            // While the game list is still loading, this flags that the loading screen is up and
            // returns. The method goes on only if the list load has already timed out.
            if (WebData.IsWaitGameListLoading)
            {
                if (!WebData.IsWaitShowLoadingDone)
                    WebData.IsWaitShowLoadingDone = true;

                if(!WebData.IsLoadGameListTimeout)
                    return;
            }

            if (WebData.IsLoadGameListTimeout)
            {
                Core.Log("HomeView getGameList Timeout and open a dialog to Quit");
                // Setting this flag stops Init from stacking the no-game-id dialog on top of the
                // timeout dialog.
                this.isFirstShowNoGameIdDialoged = true;
                Core.ins.ShowDialog(core.configs.languages.dialogErrorTitle, core.configs.languages.LoadGameListTimeout, DialogType.Alert);
            }

            // Only the first open takes the game from the app's own package name. Later opens keep
            // the gameId set by SetString or by the previous open.
            if (this.isFirstOpenHome)
            {
                this.gameId = WebData.gamelist[GameListType.AllGame].GetIdWithPackageName(ModuleUtility.ins.GetPackageNameFromGame());
                this.isFirstOpenHome = false;
            }

            core.AutoUserSignIn();

            this.StartCoroutine(WebData.LoadGameOverview(this.gameId, this.OnLoadGameOverviewEnd));

            // This runs right after the overview load starts, so it does not wait for that load.
            // Init is called from OnLoadGameOverviewEnd, not from here.
            this.OnAllLoadEnd();

        }

        private void ShowBtn()
        {
            viewObj.ShowButtons(true);
        }

        public override void Next()
        {
            // Input is ignored while the home animation plays, so a press cannot act on a
            // half-shown screen.
            if (viewObj.animation.isPlaying)
                return;

            core.PlayAudio(AudioName.Click);
            this.clickType = viewObj.ButtonType;
            Core.Log("Click button " + this.clickType);

            if (this.clickType == GameButtonType.Start)
            {
                // Check device
                if (Entry.ins.devices.Count > 0)
                {
                    this.LaunchGame();
                }
                else
                {
                    // With no controller device connected, Start becomes ToConnect. If a dialog
                    // answer reaches SetBool later, the switch there then matches no case.
                    this.clickType = GameButtonType.ToConnect;
                    ModuleUtility.ins.CustomToast(core.configs.languages.rechargeNoDevice, 3500);
                    this.LeaveHomeRemove();
                    core.ToView(ViewLayer.Connect);
                }
            }
            else if (this.clickType == GameButtonType.Rated)
                core.ToView(ViewLayer.Rated);
            else if (this.clickType == GameButtonType.Download || this.clickType == GameButtonType.NeedUpdate || this.clickType == GameButtonType.NeedUpdateModule)
                ModuleUtility.ins.DownloadAPKandInstall(this.gameId);
            else if (this.clickType == GameButtonType.MonthlyRent || this.clickType == GameButtonType.Deadline)
            {
                this.viewObj.homeInformation.SetActive(false);
                this.viewObj.ShowButtons(false);
                // This reads gameOverviews[gameId] directly, so it assumes the overview for the
                // current game was loaded.
                var buyText = string.Format("{0}\n{1}", WebData.gameOverviews[gameId].name, string.Format(Languages.monthlyRentPrice, WebData.gameOverviews[gameId].price));

                // The currency note is added only when a positive conversion rate is set.
                if (core.amountRate > 0)
                {
                    buyText += string.Format(Languages.gamePriceCommentRenminbi, core.GetRenminbi(WebData.gameOverviews[gameId].price));
                }

                Core.ins.ShowDialog(Languages.monthlyRentQ, buyText);
            }
            else if (this.clickType == GameButtonType.Remove)
                ModuleUtility.ins.RemoveAPK(WebData.gamelist[GameListType.AllGame].GetContent(this.gameId).packageName);
            else if (this.clickType == GameButtonType.Recharge)
            {
                this.viewObj.homeInformation.SetActive(false);
                this.viewObj.ShowButtons(false);
                core.ToView(ViewLayer.Recharge);
            }
            else if (this.clickType == GameButtonType.RechargeRecord)
            {
                this.viewObj.homeInformation.SetActive(false);
                this.viewObj.ShowButtons(false);
                core.ToView(ViewLayer.PurchaseRecord);
            }
            else if (this.clickType == GameButtonType.SwitchAccount)
            {
                this.viewObj.homeInformation.SetActive(false);
                this.viewObj.ShowButtons(false);
                core.ToView(ViewLayer.SwitchAccount);
            }
            else if (this.clickType == GameButtonType.ToConnect)
            {
                this.LeaveHomeRemove();
                core.ToView(ViewLayer.Connect);
            }

            // Touch control is turned back on half a second after every press, whichever branch
            // ran.
            this.StartCoroutine(this.WaitNexted());
        }

        IEnumerator WaitNexted()
        {
            yield return new WaitForSeconds(0.5f);
            TouchController.ins.touchCanControl = true;
        }

        public override void Previous()
        {
            // Back on the home screen quits the whole app, after the module is released.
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
            this.ShowViewDebug(KeyCode.None);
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
            for (int i = 0; i < core.configs.preloadedGame.games.Length; i++)
            {
                if (ModuleUtility.ins.IsGameState(core.configs.preloadedGame.games[i].id, core.configs.preloadedGame.games[i].packageName) != GameExistStatus.NeverInstall)
                    continue;


                string apkPath = core.configs.preloadedGame.CopyToLocal(i);
                // If the copy gives no path, that game is skipped and the rest are still
                // installed.
                if (string.IsNullOrEmpty(apkPath)) continue;

                ModuleUtility.ins.InstallAPKFromPath(apkPath);
            }

            this.HideLoading();
            // This removes Init from OnAllLoadEnd in case it was subscribed there. Awake
            // subscribes only _OnAllLoadEnd.
            this.OnAllLoadEnd -= Init;
            if (string.IsNullOrEmpty(this.gameId) && !this.isFirstShowNoGameIdDialoged)
            {
                Core.ins.ShowDialog(core.configs.languages.dialogErrorTitle, core.configs.languages.noGameID, DialogType.Alert);
                this.isFirstShowNoGameIdDialoged = true;
            }
            core.PlayAudio(AudioName.BackgroundMusic, false);

            // themeText is part of viewObj and both are destroyed together in LeaveHomeRemove. So
            // a missing themeText means the whole home object needs creating.
            if (!this.themeText)
            {
                Core.Log("Homeview Init viewObj");
                this.viewObj = this.InstantiateAnimEvent<Homeview>(PrefabNames.GetPrefab(PrefabNames.homeView));
                // With no gameId the view gets no content. Otherwise the overview entry must
                // exist, or the dictionary lookup throws.
                if (!string.IsNullOrEmpty(this.gameId))
                    this.viewObj.Content = WebData.gameOverviews[this.gameId];

                this.themeText = this.viewObj.transform.GetComponent<ThemeText>();
                this.themeText.SetKeys(Languages.appKeySelect, Languages.appKeyQuit);
                this.themeText.SetTvName();
                this.themeText.SetOem(Core.ins.OemCode);
            }

            if (!this.lobbyPhonesGUI)
            {
                this.lobbyPhonesGUI = ((Transform)GameObject.Instantiate(PrefabNames.GetPrefab(PrefabNames.lobbyPhones))).GetComponent<LobbyPhonesGUI>();
            }
            this.SetMemberInfo();

            this.ShowViewDebug();

        }

        public void AddPhoneIcon(int idx, DeviceHolder device)
        {
            if (this.lobbyPhonesGUI) this.lobbyPhonesGUI.ShowDevice(idx, device);
        }

        public void RemovePhoneIcon(int idx)
        {
            if (this.lobbyPhonesGUI) this.lobbyPhonesGUI.HideDevice(idx);
        }

        public void SetMemberInfo()
        {
            if (core.isAlive)
            {
                var account = core.currentAccount;
                if (this.themeText)
                {
                    // A name longer than accountLength keeps accountLength - 1 characters plus
                    // "..". With the default of 25, a 30-character name shows 24 characters and
                    // "..", 26 in all.
                    this.themeText.account.text = account.Length > accountLength ?
                         account.Substring(0, accountLength - 1) + ".." : account;
                    this.themeText.dyPoint.text = core.dyPoint.ToString();
                }
            }
            else
            {
                if (this.themeText)
                {
                    this.themeText.account.text = Languages.notLoggedIn;
                    // Signed out, the balance shows as 0 instead of the last known points.
                    this.themeText.dyPoint.text = "0";
                }
            }

        }

        private void ClearPhoneIcon()
        {
            foreach (var lobbyIcon in this.phoneIcon)
                lobbyIcon.Value.Out();
            this.phoneIcon.Clear();
        }

        private PhoneIcon InstantiatePhoneIcon(int idx, string os)
        {
            // Only the exact os string "Android" picks the Android icon. Any other value,
            // including null, picks the iPhone icon.
            return ((Transform)GameObject.Instantiate(PrefabNames.GetPrefab(os == "Android" ?
                    PrefabNames.lobbyIconAndroid : PrefabNames.lobbyIconIPhone))).GetComponent<PhoneIcon>();
        }

        /// <summary>
        /// Destroys the home objects immediately, so a view switch or rebuild right after this
        /// never finds stale references.
        /// </summary>
        public void LeaveHomeRemove()
        {
            if (this.themeText) GameObject.DestroyImmediate(this.themeText.gameObject);
            if (this.lobbyPhonesGUI) GameObject.DestroyImmediate(this.lobbyPhonesGUI.gameObject);
            if (this.viewObj) GameObject.DestroyImmediate(this.viewObj.gameObject);
        }

        public override void JumpToGameOverview(ViewLayer currentView, string gameId)
        {
            base.JumpToGameOverview(currentView, gameId);
            this.LeaveHomeRemove();
            core.ToView(ViewLayer.Home, new string[] { gameId });
        }

        public void RefreshHomeView()
        {
            this.LeaveHomeRemove();
            core.ToView(ViewLayer.Home);
        }

        private void _OnAllLoadEnd()
        {
            Core.Log(Log.lobbyDataLoaded);
        }

        //Callback//
        public void OnLoadGameOverviewEnd()
        {
            // Init still runs when the game is unknown, so the screen builds without it. The
            // permission load is skipped in that case.
            if (!WebData.gameOverviews.ContainsKey(this.gameId) || !WebData.gamelist[GameListType.AllGame].IsGameExist(this.gameId))
            {
                Debug.Log("Has No Game:" + this.gameId);
                this.HideLoading();
                this.Init();
            }
            else
            {
                // Permission is fetched only if it was never requested. Otherwise Init uses the
                // status already held.
                if (WebData.gamePermissionStatus == ConnectStatus.None)
                {
                    this.StartCoroutine(WebData.LoadGamePermission(this.Init));
                }
                else this.Init();
            }
        }

        protected override void OnFocus()
        {
            if (this.viewObj != null && core.currentView == ViewLayer.Home)
            {
                this.viewObj.refreshButton();
            }
            if (core.currentView == ViewLayer.Home)
            {
                core.canControl = true;
            }
        }

        private void LaunchGame()
        {
            Debug.Log(string.Format("LaunchGame : {0}", this.gameId));
            var content = WebData.gamelist[GameListType.AllGame].GetContent(this.gameId);
            // The game is added to the recent list only when that list has fully loaded and does
            // not hold it yet, so it never appears twice.
            if (WebData.gamelist.ContainsKey(GameListType.Recent) && WebData.gamelist[GameListType.Recent].status == ConnectStatus.Complete && !WebData.gamelist[GameListType.Recent].IsGameExist(this.gameId))
            {
                WebData.gamelist[GameListType.Recent].addContent(content);
            }

            // Full games under the matching OEM code always launch with permission true, without
            // checking rent or price.
            if (core.configs.gameOverviews.IsOemFullGame(content.id) && core.OemCode == core.configs.obdalinOemCode)
            {
                Core.Log(string.Format("Launch Game packageName:{0}", content.packageName));
                ModuleUtility.ins.LaunchGame(content.id, content.packageName, content.name, true);
            }
            else
            {
                var permission = WebData.getGamePermission(this.gameId).permission;
                var priceType = WebData.gameOverviews[gameId].priceType;
                // Permission to launch is granted by an active monthly rent or by a priceType
                // other than "Y". A priceType of "Y" without rent launches with false.
                var isLaunch = (permission == PermissionType.MonthlyRent || priceType != "Y") ? true : false;

                Core.Log(string.Format("Launch Game packageName:{0} launchType:{1} permission:{2} priceType:{3}", content.packageName, isLaunch, permission, priceType));
                ModuleUtility.ins.LaunchGame(this.gameId, content.packageName, content.name, isLaunch);
            }

            
        }

        public override void SetString(string[] strings)
        {
            // Only the first string is read. An empty array throws here.
            Core.Log(string.Format("HomeView input string : {0}", strings[0]));
            this.gameId = strings[0];
        }

        public override void SetBool(params bool[] bools)
        {
            // A pending network fault takes priority: it reloads permissions and rebuilds the home
            // screen, and the dialog answer is dropped.
            if (isNetworkUnusual)
            {
                Debug.Log("IsNetworkUnusual");
                isNetworkUnusual = false;
                this.StartCoroutine(WebData.LoadGamePermission(this.RefreshHomeView));
                return;
            }

            // After a game list timeout, any dialog answer quits the app.
            if (WebData.IsLoadGameListTimeout)
            {
                // Quit Game
                ModuleUtility.ins.Release();
                Application.Quit();
                return;
            }

            switch (this.clickType)
            {
                case GameButtonType.Start:
                    Debug.Log("GameOverviewView click Start button alert to setBool");
                    break;
                
                case GameButtonType.MonthlyRent:
                case GameButtonType.Deadline:
                    // bools[0] is the confirm answer. clickType is reset to None before the
                    // purchase answer comes back, so a later dialog close runs the None branch.
                    if (bools[0])
                    {
                        Core.Log("submit monthly rent");
                        this.ShowLoading();
                        this.StartCoroutine(WebData.BuyGame(this.gameId, this.OnBuyGame));
                        this.clickType = GameButtonType.None;
                    }
                    else
                    {
                        this.viewObj.homeInformation.SetActive(true);
                        this.viewObj.ShowButtons(true);
                        Core.Log("cancel monthly rent");
                    }
                    break;
                case GameButtonType.None:
                    this.viewObj.homeInformation.SetActive(true);
                    this.viewObj.ShowButtons(true);
                    break;
            }


        }

        public void OnBuyGame(bool status, int balance)
        {
            this.HideLoading();
            if (status)
            {
                var buyText = string.Format(Languages.monthlyRentPrice, WebData.gameOverviews[this.gameId].price);

                // As in Next, the currency note is added only when a positive conversion rate is set.
                if (core.amountRate > 0)
                {
                    buyText += string.Format(Languages.gamePriceCommentRenminbi, core.GetRenminbi(WebData.gameOverviews[gameId].price));
                }

                var comment = string.Format("{0}\n{1}\n{2}{3}", WebData.gameOverviews[this.gameId].name, buyText, Languages.dyPointLeft, balance);

                Core.ins.ShowDialog(Languages.buyGameSucces , comment, DialogType.Alert);

                Core.ins.dyPoint = balance;
                Core.ins.UpdateMemberInfo();
                // Buttons are refreshed only after permissions reload, so the rented state appears
                // once the server confirms it.
                this.StartCoroutine(WebData.LoadGamePermission(this.viewObj.refreshButton));
            }
            else
            {
                // On failure, a negative balance is read as not enough points. Any other value
                // shows a generic error with an empty message.
                if (balance < 0)
                {
                    Core.ins.ShowDialog(Languages.buyGameError, Languages.dyPointNotEnough, DialogType.Alert);
                }
                else
                {
                    Core.ins.ShowDialog(Languages.buyGameError, string.Empty, DialogType.Alert);
                }
            }
            this.clickType = GameButtonType.None;   
        }
    }

}
