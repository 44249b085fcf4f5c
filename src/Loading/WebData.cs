using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PribeLor.SmartTvLobby.Serializable;
using PribeLor.SmartTvLobby.Settings;
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.PhoneControl;
using SimpleJSON;
using System.Text;

namespace PribeLor.SmartTvLobby.Loading
{
    /// <summary>
    /// Holds the last loaded lobby data in public fields and runs the requests that fill them; the
    /// coroutines are meant to be started with StartCoroutine on this component.
    /// </summary>
    public class WebData : ServerResource
    {

        /// <summary>
        /// Matched against each price entry's type after upper-casing it; the first matching entry
        /// supplies the overview's price and month.
        /// </summary>
        const string GAME_PRICE_TYPE_MONTHLY = "Y";
        /// <summary>
        /// Sent as the purchase type argument of the buy-game request URL.
        /// </summary>
        const int BUY_GAME_TYPE = 1;
        /// <summary>
        /// Stores the raw JSON of successful list and overview responses, keyed by OEM code, dyid,
        /// list type, start and length (or OEM code and game id). The Offline methods read it back
        /// when a request fails.
        /// </summary>
        public CacheData cache;

        /// <summary>
        /// 廣告看板。
        /// </summary>
        public ConnectStatus adBillboardStatus;
        /// <summary>
        /// UpdateAdBillboard writes into the existing elements by index. If the response lists more
        /// ads than this array holds, the indexing throws and the catch swaps in the preloaded
        /// array.
        /// </summary>
        public AdBillboardData[] adBillboardData;

        /// <summary>
        /// 遊戲清單。
        /// </summary>
        public Dictionary<GameListType, GameListRespones> gamelist = new Dictionary<GameListType, GameListRespones>();

        /// <summary>
        /// 遊戲總覽。
        /// </summary>
        public Dictionary<string, GameOverviewContent> gameOverviews = new Dictionary<string, GameOverviewContent>();

        /// <summary>
        /// 遊戲授權。
        /// </summary>
        public ConnectStatus gamePermissionStatus;
        /// <summary>
        /// Keyed by the rantlist id from the permission response. Entries are merged in by
        /// UpdateGamePermission and wiped by EmptiedGamePermission; read them through
        /// getGamePermission so missing ids get a default.
        /// </summary>
        public Dictionary<string, GamePermissionContent> gamePermissions = new Dictionary<string, GamePermissionContent>();

        /// <summary>
        /// Applies only to the AllGame request while Core.ins.networkAvilable is true. Starting at
        /// Time.time 100 gives a deadline of 120, but the loop checks once per second, so expiry is
        /// noticed up to a second late.
        /// </summary>
        public float fLoadGameListTimeOut = 20;//Timeout seconds.

        public delegate void LoadAdBillboardEnd();
        /// <summary>
        /// Invoked unconditionally at the end of LoadAdBillboard, so it must be assigned first;
        /// invoking a null delegate throws NullReferenceException.
        /// </summary>
        public LoadAdBillboardEnd onLoadAdBillboardEnd;

        public delegate void LoadGameListStart(GameListType type);
        public LoadGameListStart onLoadGameListStart;

        public delegate void LoadGameListEnd(GameListType type);
        /// <summary>
        /// Invoked with the list type at the end of every LoadGameList path, including timeout and
        /// missing-dyid cases, so listeners fire whether data was loaded, replaced by fallback or
        /// emptied.
        /// </summary>
        public LoadGameListEnd onLoadGameListEnd;

        /// <summary>
        /// Within this class, set to true only by LoadGameList's timeout path.
        /// </summary>
        public bool IsLoadGameListTimeout = false;
        /// <summary>
        /// True while the online AllGame request is being polled; cleared when the request finishes
        /// or reports an error.
        /// </summary>
        public bool IsWaitGameListLoading = false;
        /// <summary>
        /// Checked after the online AllGame poll ends; when true, the view is switched to Home.
        /// </summary>
        public bool IsWaitShowLoadingDone = false;

        /// <summary>
        /// Creates the three list slots before any load. UpdateGameList and EmptiedGameList index
        /// gamelist[type] directly, so a list type not added here would throw KeyNotFoundException.
        /// </summary>
        private void Awake()
        {
            gamelist.Add(GameListType.AllGame, new GameListRespones());
            gamelist.Add(GameListType.Favorites, new GameListRespones());
            gamelist.Add(GameListType.Recent, new GameListRespones());
        }

        public IEnumerator UserSignIn(AccountInfo accountInfo, UserSignInEnd callback)
        {
            NormalLog("Start sign in : {0}", accountInfo);
            // The URL carries the username, the password passed through Core.MD5, and the OEM
            // code; nothing is parsed here.
            WWW www = new WWW(Paths.GetApiFullUrl(Paths.apiLobbySignIn, accountInfo.username, Core.MD5(accountInfo.password), Core.ins.OemCode));
            NormalLog("UserSignIn : {0}", Paths.apiLobbySignIn);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                NormalLog("UserSignIn complete : {0}", www.text);
                // The raw response text goes to the caller unparsed; on a transport error the
                // callback receives null instead, so callers must check for null.
                callback(accountInfo, www.text);
            }
            else
            {
                Core.Log(www.error, LogType.Warning);
                callback(accountInfo, null);
            }
        }

        public delegate void UserSignInEnd(AccountInfo accountInfo, string json);

        public IEnumerator UserSignOut(UserSignOutEnd callback)
        {
            NormalLog("UserSignOut");
            NormalLog("Start user sign out : {0}", Core.ins.currentAccount);
            // Sign-out identifies the session by Core.ins.dyid and Core.ins.token, not by the
            // account object.
            WWW www = new WWW(Paths.GetApiFullUrl(Paths.apiLobbySignOut, Core.ins.dyid, Core.ins.token));
            NormalLog("UserSignOut : {0}", www.url);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                // Permissions are cleared before the callback runs, so the callback already sees
                // an empty permission store. On a failed request they are kept.
                EmptiedGamePermission();
                NormalLog("UserSignOut complete : {0}", www.text);
                callback(www.text);
            }
            else
            {
                Core.Log(www.error, LogType.Warning);
                callback(null);
            }
        }

        public delegate void UserSignOutEnd(string json);

        public IEnumerator LoadAdBillboard()
        {
            Core.Log(Log.loadAdBillboard);
            WWW www = new WWW(Paths.GetApiFullUrl(Paths.apiGetBannerGameList, Core.ins.OemCode));
            NormalLog("LoadAdBillboard : {0}", www.url);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                // UpdateAdBillboard handles its own parse errors by switching to preloaded ads, so
                // execution always reaches the end callback below.
                UpdateAdBillboard(www.text);
            }
            else
            {
                NormalLog(www.url);
                Core.Log(www.error, LogType.Warning);
                AdBillboardUsePreloaded();
            }
            // Reached on both success and error, so the listener runs exactly once per call.
            onLoadAdBillboardEnd();
        }

        /// <summary>
        /// The int type is cast to GameListType. GamePinned, for example, calls this with the
        /// Favorites value, start 1 and length 100, and receives the result through
        /// onLoadGameListEnd.
        /// </summary>
        public IEnumerator LoadGameList(int type, int start, int length)
        {
            GameListType listType = (GameListType)type;

            string aSign = string.Empty;
            // The AllGame signature leaves out dyid and token because that list does not depend on
            // a user; the other lists sign the session fields too. Either way the URL below still
            // carries dyid and token.
            if (listType == GameListType.AllGame)
            {
                aSign = Paths.GetSign(new object[] { Core.ins.OemCode, type, start, length });
            }
            else
            {
                aSign = Paths.GetSign(new object[] { Core.ins.OemCode, Core.ins.dyid, Core.ins.token, type, start, length });
            }
            // The placeholders in Paths.apiGetGameList are filled in this order: OEM code, dyid,
            // token, type, start, length, sign.
            string url = string.Format(Paths.apiUrl + Paths.apiGetGameList,
              Core.ins.OemCode, Core.ins.dyid, Core.ins.token, type, start, length, aSign);

            NormalLog("Start LoadGameList : {0} , userId :{1}", url, Core.ins.dyid);

            // Three paths follow: an online AllGame request polled against a timeout, an AllGame
            // request awaited directly, and user lists that need a dyid.
            if (listType == GameListType.AllGame)
            {
                float fStop = Time.time + fLoadGameListTimeOut;
                if (Core.ins.networkAvilable)
                {
                    WWW www = new WWW(url);

                    IsWaitGameListLoading = true;

                    NormalLog("LoadGameList : {0}", www.url);

                    bool IsTimeout = false;
                    // Polls instead of yielding on the request so the timeout can cut the wait
                    // short. Because the first check comes after a one-second wait, a response
                    // that arrives in 0.3 s is only seen at 1 s.
                    while (true)
                    {
                        Core.Log("yield return new WaitForSeconds", LogType.Warning);
                        yield return new WaitForSeconds(1);
                        if (www.isDone)
                        {
                            Core.Log("www.isDone break loop", LogType.Warning);
                            IsWaitGameListLoading = false;
                            break;
                        }
                        if (!string.IsNullOrEmpty(www.error))
                        {
                            Core.Log("www.error break loop", LogType.Warning);
                            IsWaitGameListLoading = false;
                            break;
                        }
                        // Checked after isDone and error, so a request that completes during the
                        // last second is still used rather than counted as a timeout.
                        if (Time.time > fStop)
                        {
                            IsTimeout = true;
                            Core.Log("Timeout break loop , Load gamelist timeout.", LogType.Warning);
                            break;
                        }
                    }
                    //如果是time out 且有網覺得話直接顯示time out
                    if (IsTimeout)
                    {
                        IsLoadGameListTimeout = true;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(www.error))
                        {
                            // The response is cached only when it parsed with a Complete status.
                            // Otherwise the cached or preloaded list is used instead.
                            if (UpdateGameList(www.text, listType))
                            {
                                cache.SetDataGameList(Core.ins.OemCode, Core.ins.dyid, type, start, length, www.text);
                            }
                            else
                            {
                                OfflineAllGameList(start, length);
                            }
                            Core.Log("Load gamelist done", LogType.Warning);
                        }
                        else
                        {
                            Core.Log(www.error, LogType.Warning);
                            OfflineAllGameList(start, length);
                            Core.Log("Load gamelist www error and offline gamelist", LogType.Warning);
                        }
                    }

                    if (WebData.IsWaitShowLoadingDone)
                    {
                        Core.ins.ToView(ViewLayer.Home);
                    }
                }
                else
                {
                    // Even when networkAvilable is false the request is still attempted, with no
                    // timeout; an error leads to the same offline fallback.
                    WWW www = new WWW(url);
                    NormalLog("LoadGameList : {0}", www.url);
                    yield return www;
                    if (string.IsNullOrEmpty(www.error))
                    {
                        if (UpdateGameList(www.text, listType))
                        {
                            cache.SetDataGameList(Core.ins.OemCode, Core.ins.dyid, type, start, length, www.text);
                        }
                        else
                        {
                            OfflineAllGameList(start, length);
                        }
                        Core.Log("Load gamelist done", LogType.Warning);
                    }
                    else
                    {
                        Core.Log(www.error, LogType.Warning);
                        OfflineAllGameList(start, length);
                        Core.Log("Load gamelist www error and offline gamelist", LogType.Warning);
                    }
                }
            }
            else
            {
                // Favorites and Recent need a signed-in user. Without a dyid the list is emptied
                // and no request is made.
                if (string.IsNullOrEmpty(Core.ins.dyid))
                {
                    Core.Log(Log.loadNoUserId);
                    EmptiedGameList(listType);
                }
                else
                {
                    WWW www = new WWW(url);
                    NormalLog("LoadGameList : {0}", www.url);
                    yield return www;
                    if (string.IsNullOrEmpty(www.error))
                    {
                        // User lists are never taken from the cache; a failed parse or request
                        // empties them instead.
                        if (!UpdateGameList(www.text, listType))
                            EmptiedGameList(listType);
                    }
                    else
                    {
                        Core.Log(www.error, LogType.Warning);
                        EmptiedGameList(listType);
                    }
                }
            }

            onLoadGameListEnd(listType);
        }

        /// <summary>
        /// Waits the given number of seconds, then logs. It has an effect only when run as a
        /// coroutine.
        /// </summary>
        private IEnumerator SleepSecs(float secs)
        {
            yield return new WaitForSeconds(secs);
            Core.Log("SleepSecs Once.", LogType.Warning);
        }

        public delegate void LoadGameOverviewEnd();

        public IEnumerator LoadGameOverview(string gameId, LoadGameOverviewEnd callback)
        {
            // Every call waits half a second before doing any network work.
            yield return new WaitForSeconds(0.5f);

            // int.Parse throws if OemCode is not an integer string. That ends the coroutine before
            // the request, and the callback is never called.
            int oemCode = int.Parse(Core.ins.OemCode);
            WWW www = new WWW(Paths.GetApiFullUrl(Paths.apiGetGameInfo, oemCode, gameId));
            NormalLog(Log.loadGameOverview, www.url);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                // UpdateGameOverview also returns true for an OemError status without storing
                // anything, so that response text is cached too.
                if (UpdateGameOverview(www.text, gameId))
                {
                    cache.SetDataGameOverview(Core.ins.OemCode, gameId, www.text);
                }
                else
                {
                    OfflineGameOverview(gameId);
                }
            }
            else
            {
                Core.Log(www.error, LogType.Warning);
                OfflineGameOverview(gameId);
            }
            // Called after every path that reaches this point, whether the overview came from the
            // network, the cache, preloaded data or nothing.
            callback();
        }

        public delegate void LoadGamePermissionEnd();

        public IEnumerator LoadGamePermission(LoadGamePermissionEnd callback)
        {
            // Every call waits half a second before checking the user or sending any request.
            yield return new WaitForSeconds(0.5f);
            NormalLog("Start load game permission");
            if (!string.IsNullOrEmpty(Core.ins.dyid))
            {
                Core.Log(Log.loadGamePermission);
                // Uses the same snapshot endpoint as ApiLobbyGetUserCommSnapshot, with the
                // Rantlist flag fixed so the response carries the permission list.
                WWW www = new WWW(Paths.GetApiFullUrl(Paths.apiLobbyGetUserCommSnapshot, Core.ins.dyid, Core.ins.token, (int)LobbyGetUserType.Rantlist));
                NormalLog("LoadGamePermission : {0}", www.url);
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    UpdateGamePermission(www.text);
                }
                else
                {
                    Core.Log(www.error, LogType.Warning);
                    EmptiedGamePermission();
                }
            }
            else
            {
                Core.Log(Log.loadNoUserId);
                EmptiedGamePermission();
            }
            // Called on every path, including when there is no dyid or the request fails; by then
            // the permission store is either updated or emptied.
            callback();
        }

        public IEnumerator LoadUserRechargeLog(int start, int length, LoadUserRechargeLogEnd callback)
        {
            NormalLog("Start LoadUserRechargeLog");
            // Both the user session and the paging window (start, length) go into the URL; the
            // callback receives the raw text, or null on error.
            WWW www = new WWW(Paths.GetApiFullUrl(Paths.apiLobbyGetUserRechargeLog, Core.ins.dyid, Core.ins.token, start, length));
            NormalLog("LoadUserRechargeLog : {0}", www.url);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                callback(www.text);
            }
            else
            {
                Core.Log(www.error, LogType.Warning);
                callback(null);
            }
        }

        public delegate void LoadUserRechargeLogEnd(string json);

        public delegate void WebCallback(params object[] pars);

        /// <summary>
        /// The flag is inserted into the URL as given. The callback runs only on success; when dyid
        /// is empty or the request fails, nothing notifies the caller.
        /// </summary>
        public IEnumerator ApiLobbyGetUserCommSnapshot(object flag, WebCallback callback)
        {

            NormalLog("Api LobbyGetUserCommSnapshot : {0}", flag);
            if (!string.IsNullOrEmpty(Core.ins.dyid))
            {
                NormalLog("Api LobbyGetUserCommSnapshot start : {0}", flag);
                WWW www = new WWW(Paths.GetApiFullUrl(Paths.apiLobbyGetUserCommSnapshot, Core.ins.dyid, Core.ins.token, flag));

                NormalLog("Api LobbyGetUserCommSnapshot url : {0}", www.url);

                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    // The response string becomes the single element of the params array received
                    // by the callback.
                    callback(www.text);
                }
                else
                {
                    Core.Log(www.error, LogType.Warning);
                }
            }
            else
            {
                Core.Log("Api LobbySetUserCommSnapshot no dyid");
            }
        }

        public IEnumerator WebRequest(string url, string comment, WebCallback callback)
        {
            WWW www = new WWW(url);
            NormalLog("Start WebRequest:{0} Url:{1}", comment, www.url);
            yield return www;
            NormalLog("WebRequest end");
            if (string.IsNullOrEmpty(www.error))
            {
                // Hands over the finished WWW object itself as the only parameter, so the caller
                // can read the text, bytes or headers. On error the callback is skipped and only a
                // log is written.
                callback(new object[] { www });
            }
            else
            {
                NormalLog("WebRequest error: {0} ({1})", www.error, comment);
            }
        }

        #region Update Data

        private void UpdateAdBillboard(string json)
        {
            NormalLog("UpdateAdBillboard : {0}", json);
            try
            {
                JSONNode jsonNode = JSONNode.Parse(json);
                // CheckJSON throws for a null root or an empty object; the catch below then
                // switches to preloaded ads.
                CheckJSON(jsonNode, Log.adBillboardNoData, Log.adBillboardFormatError);

                adBillboardStatus = (ConnectStatus)jsonNode[Keys.responseStatus].AsInt;
                if (adBillboardStatus != ConnectStatus.Complete)
                {
                    // Any status other than Complete is treated as a failure, so adBillboardData
                    // is only ever filled from a Complete response or the preloaded set.
                    throw new System.Exception(Log.adbillboardFail);
                }

                if (adBillboardStatus == ConnectStatus.Complete)
                {
                    JSONArray list = jsonNode[Keys.responseList].AsArray;
                    for (int i = 0; i < list.Count; i++)
                    {
                        adBillboardData[i].slot = list[i][Keys.responseAdSlot].AsInt;
                        adBillboardData[i].imageUrl = list[i][Keys.responseImageUrl];
                        adBillboardData[i].imageVersion = list[i][Keys.responseImageVersion].AsInt;
                        int type = list[i][Keys.responseAdType].AsInt;
                        // Ad type values that are not members of AdBillboardType are stored as -1.
                        // A value of 7, for instance, becomes -1 unless 7 is defined in the enum.
                        adBillboardData[i].type = (AdBillboardType)(System.Enum.IsDefined(typeof(AdBillboardType), type) ? type : -1);
                        // The options field is itself a JSON string and is parsed a second time to
                        // read the game id, jump page and lobby menu.
                        JSONNode adOptionString = JSONNode.Parse(list[i][Keys.responseAdOptions]);
                        adBillboardData[i].gameId = adOptionString[Keys.responseAdGameId];
                        string response_jumppage = adOptionString[Keys.responseAdJumppage];
                        // Empty names map to None. Names are matched ignoring case, and an unknown
                        // name makes Enum.Parse throw, which sends the whole billboard to the
                        // preloaded set.
                        adBillboardData[i].jumpPage = (ViewLayer)(string.IsNullOrEmpty(response_jumppage) ? ViewLayer.None :
                            System.Enum.Parse(typeof(ViewLayer), response_jumppage, true));
                        string response_lobbyMenu = adOptionString[Keys.responseAdLobbyMenu];
                        adBillboardData[i].lobbyMenu = (LobbyMenuId)(string.IsNullOrEmpty(response_lobbyMenu) ? LobbyMenuId.None :
                            System.Enum.Parse(typeof(LobbyMenuId), response_lobbyMenu, true));
                        // Cleared first so details from an earlier load do not carry over. The
                        // detail list is read only when the response's count field is positive.
                        adBillboardData[i].detailList.Clear();
                        if (list[i][Keys.responseAdDetailCount].AsInt > 0)
                        {
                            JSONArray detail = list[i][Keys.responseAdDetailList].AsArray;
                            for (int j = 0; j < detail.Count; j++)
                            {
                                adBillboardData[i].detailList.Add(detail[j][Keys.responseImageUrl]);
                            }
                        }
                    }
                }
                Core.Log(Log.updateAdBillboardComplete);
            }
            catch (System.Exception e)
            {
                ExceptionLog(e);
                // Entries already overwritten before the exception are discarded, because the
                // whole array reference is replaced with the preloaded one.
                AdBillboardUsePreloaded();
            }
        }

        private bool UpdateGameList(string json, GameListType type)
        {
            NormalLog("UpdateGameList : {0}", json);
            try
            {
                JSONNode jsonNode = JSONNode.Parse(json);
                // The list type is formatted into both messages so the log shows which list
                // failed.
                CheckJSON(jsonNode, string.Format(Log.gameListNoData, type), string.Format(Log.gameListFormatError, type));

                ConnectStatus status = (ConnectStatus)jsonNode[Keys.responseStatus].AsInt;
                if (status != ConnectStatus.Complete)
                {
                    throw new System.Exception(string.Format("UpdateGameList(Load game list fail) : {0} {1}", type, status));
                }

                JSONArray list = jsonNode[Keys.responseList].AsArray;
                // The contents array matches the number of entries in this response, which is one
                // page; the total count passed to Set comes separately from the list-count field.
                GameListContent[] contents = new GameListContent[list.Count];
                int gameTypes = Languages.gameType.Length;
                for (int i = 0; i < list.Count; i++)
                {
                    contents[i] = new GameListContent();
                    contents[i].id = list[i][Keys.responseGameId];
                    NormalLog("Gamelist gameid : {0} {1} {2} {3}", list[i][Keys.responseGameId], list[i][Keys.responseGameId].Value, list[i][Keys.responseGameId].AsInt, contents[i].id);
                    int gameType = list[i][Keys.responseGameType].AsInt;
                    // Type codes outside 0 to Languages.gameType.Length - 1 become GameType.Other.
                    // With a length of 5, a code of 3 stays 3, while 5 or -1 becomes Other.
                    contents[i].type = (GameType)((gameType < gameTypes) && (gameType >= 0) ? gameType : (int)GameType.Other);
                    contents[i].name = list[i][Keys.responseGameName];
                    contents[i].packageName = list[i][Keys.responseGamePackageName];
                    contents[i].imageUrl = list[i][Keys.responseImageUrl];
                    contents[i].imageVersion = list[i][Keys.responseImageVersion].AsInt;
                }
                // The status is Complete here, since any other value threw above.
                gamelist[type].Set((ConnectStatus)jsonNode[Keys.responseStatus].AsInt, jsonNode[Keys.responseListCount].AsInt, contents);
                NormalLog(Log.updateGameListComplete, type);

                // Only AllGame entries register their id and package name with ModuleUtility;
                // Favorites and Recent contain games already in that list.
                if (type == GameListType.AllGame)
                {
                    foreach (GameListContent item in contents)
                        ModuleUtility.ins.SetGameItemList(item.id, item.packageName);
                }
                // Returning true tells the caller to cache the raw text. False, via the catch,
                // sends it to the offline or emptied fallback.
                return true;
            }
            catch (System.Exception e)
            {
                ExceptionLog(e);
                return false;
            }
        }
        private bool UpdateGameOverview(string json, string gameId)
        {
            NormalLog("UpdateGameOverview : {0}", json);
            try
            {
                JSONNode jsonNode = JSONNode.Parse(json);
                CheckJSON(jsonNode, string.Format(Log.gameOverviewNoData, gameId), string.Format(Log.gameOverviewFormatError, gameId));

                GameOverviewContent content = new GameOverviewContent();

                content.status = (ConnectStatus)jsonNode[Keys.responseStatus].AsInt;
                // An OemError status counts as handled: the method returns true without storing an
                // overview, so the caller neither falls back nor sees an entry for this id.
                if (content.status == ConnectStatus.OemError)
                {
                    return true;
                }

                content.name = jsonNode[Keys.responseGameName];
                content.id = jsonNode[Keys.responseGameId];
                content.description = jsonNode[Keys.responseGameDescription];
                content.details = jsonNode[Keys.responseGameDetails];
                content.developer = jsonNode[Keys.responseGameDeveloper];
                content.developerUrl = jsonNode[Keys.responseGameDeveloperUrl];
                content.comment = jsonNode[Keys.responseGameComment];
                content.rated = jsonNode[Keys.responseGameRated].AsInt;
                content.imageUrl = jsonNode[Keys.responseImageUrl];
                content.imageVersion = jsonNode[Keys.responseImageVersion].AsInt;
                content.timestamp = jsonNode[Keys.responseTimestamp].AsInt;

                // The capture array is sized from the node's Count, so a missing captures field
                // gives an empty array.
                content.captures = new GameOverviewCapture[jsonNode[Keys.responseGameCaptures].Count];
                for (int c = 0; c < content.captures.Length; c++)
                {
                    content.captures[c] = new GameOverviewCapture();
                    content.captures[c].url = jsonNode[Keys.responseGameCaptures][c][Keys.responseGameCaptureUrl];
                    content.captures[c].version = jsonNode[Keys.responseGameCaptures][c][Keys.responseGameCaptureVersion].AsInt;
                }

                // Default used when no price entry matches GAME_PRICE_TYPE_MONTHLY; in that case
                // price and month keep their default values.
                content.priceType = "M";
                JSONArray priceList = jsonNode[Keys.responsePriceList].AsArray;
                for (int i = 0; i < priceList.Count; i++)
                {
                    // Upper-cased so the match ignores case; only the first matching entry is
                    // used.
                    string response_priceType = priceList[i][Keys.responsePriceType].Value.ToUpper();
                    if (response_priceType == GAME_PRICE_TYPE_MONTHLY)
                    {
                        content.price = priceList[i][Keys.responseGamePrice].AsInt;
                        content.month = priceList[i][Keys.responsePriceMonth].AsInt;
                        content.priceType = response_priceType;
                        break;
                    }
                }

                // Stored under the id returned in the response, not the requested gameId, and
                // replaces any earlier overview for that id.
                if (gameOverviews.ContainsKey(content.id))
                {
                    gameOverviews[content.id] = content;
                }
                else
                {
                    gameOverviews.Add(content.id, content);
                }

                NormalLog(Log.updateGameOverviewComplete, gameId);
                Core.Log(content);
                return true;
            }
            catch (System.Exception e)
            {
                ExceptionLog(e);
                return false;
            }
        }

        private void UpdateGamePermission(string json)
        {
            NormalLog("UpdateGamePermission : {0}", json);
            try
            {
                JSONNode jsonNode = JSONNode.Parse(json);
                CheckJSON(jsonNode, Log.gamePermissionNoData, Log.gamePermissionFormatError);

                // The status is stored but not checked; the rantlist array is read whatever its
                // value.
                gamePermissionStatus = (ConnectStatus)jsonNode[Keys.responseStatus].AsInt;

                GamePermissionContent content;

                string rantlistId = string.Empty;
                JSONArray list = jsonNode[Keys.responseRantlist].AsArray;
                for (int i = 0; i < list.Count; i++)
                {
                    rantlistId = list[i][Keys.responseRantlistId];

                    content = new GamePermissionContent();
                    content.id = rantlistId;
                    content.permission = (PermissionType)list[i][Keys.responsePermissionStatus].AsInt;
                    // Converts hours to whole days, rounding up: 25 hours gives 1.04, which
                    // becomes 2; 48 gives 2; 0 stays 0.
                    content.remainingTime = Mathf.CeilToInt(list[i][Keys.responsePermissionRemainingTime].AsFloat / 24f); //小時 換算 天

                    // Upsert by rantlist id. Ids missing from this response keep their earlier
                    // entries, since the store is not cleared before merging.
                    if (gamePermissions.ContainsKey(rantlistId))
                    {
                        gamePermissions[rantlistId] = content;
                    }
                    else
                    {
                        gamePermissions.Add(rantlistId, content);
                    }
                }

                NormalLog(Log.updateGamePermissionComplete);
            }
            catch (System.Exception e)
            {
                ExceptionLog(e);
                // A parse failure clears every permission, so afterwards getGamePermission reports
                // every game as Free.
                EmptiedGamePermission();
            }
        }
        #endregion
        public GamePermissionContent getGamePermission(string gameId)
        {
            // Ids with no stored entry get a new Free permission carrying that id; it is returned
            // but not added to the store.
            if (gamePermissions.ContainsKey(gameId))
            {
                return gamePermissions[gameId];
            }
            else
            {
                return new GamePermissionContent()
                {
                    id = gameId,
                    permission = PermissionType.Free
                };
            }
        }

        #region Misc

        public void ClearDataImages()
        {
        }
        #endregion

        #region Preloaded

        private void AdBillboardUsePreloaded()
        {
            Core.Log(Log.adBillboardUsePreloaded);
            // Status Preloaded lets readers tell bundled ads from a Complete server response.
            adBillboardData = Configs.adBillboards.ads;
            adBillboardStatus = ConnectStatus.Preloaded;
        }
        #endregion

        #region Offline

        /// <summary>
        /// Offline load all game list.
        /// </summary>
        private void OfflineAllGameList(int start, int length)
        {
            // Reads the AllGame page cached for the same OEM code, dyid, start and length.
            // UpdateGameList returns false for a missing or bad entry, and the catch covers
            // exceptions thrown by the cache itself; both end in the preloaded list.
            try
            {
                string json = cache.GetDataGameList(Core.ins.OemCode, Core.ins.dyid, (int)GameListType.AllGame, start, length);
                if (!UpdateGameList(json, GameListType.AllGame))
                    UsePreloadedAllGameList();
            }
            catch (System.Exception e)
            {
                ExceptionLog(e);
                UsePreloadedAllGameList();
            }
        }

        /// <summary>
        /// Offline load game overview.
        /// </summary>
        /// <param name="gameId"></param>
        private void OfflineGameOverview(string gameId)
        {
            try
            {
                // Same cache-then-preloaded order as the game list, keyed by OEM code and game id.
                string json = cache.GetDataGameOverview(Core.ins.OemCode, gameId);
                if (!UpdateGameOverview(json, gameId))
                    UsePreloadedGameOverview(gameId);
            }
            catch (System.Exception e)
            {
                ExceptionLog(e);
                UsePreloadedGameOverview(gameId);
            }
        }


        /// <summary>
        /// Set all game list which from preloaded.
        /// </summary>
        private void UsePreloadedAllGameList()
        {
            // Preloaded data is marked Complete, with its total count equal to the number of
            // bundled games, so readers cannot tell it from a server list by status.
            gamelist[GameListType.AllGame].Set(ConnectStatus.Complete, Configs.gameList.games.Length, Configs.gameList.games);
            NormalLog(Log.gameListUsePreloaded, GameListType.AllGame);
        }

        /// <summary>
        /// Set game overview info which from preloaded.
        /// </summary>
        /// <param name="gameId"></param>
        private void UsePreloadedGameOverview(string gameId)
        {
            // An overview already in memory, even an older one, is kept in preference to preloaded
            // data.
            if (gameOverviews.ContainsKey(gameId)) return;
            GameOverviewContent gameOverviewContent = GameOverviews.Get(gameId);
            // When GameOverviews.Get returns null, nothing is stored, so code that indexes
            // gameOverviews[gameId] directly, such as BuyGame, would throw KeyNotFoundException.
            if (gameOverviewContent != null)
            {
                gameOverviews.Add(gameId, gameOverviewContent);
                NormalLog(Log.gameOverviewUsePreloaded, gameId);
            }
            else
            {
                NormalLog(Log.gameOverviewNoPreloaded, gameId);
            }
        }
        #endregion

        #region Emptied
        /// <summary>
        /// Set registered game list to empty.
        /// </summary>
        /// <param name="type"></param>
        private void EmptiedGameList(GameListType type)
        {
            // Status None with a zero count and an empty array, so readers can iterate the result
            // without null checks.
            gamelist[type].Set(ConnectStatus.None, 0, new GameListContent[0]);
            NormalLog(Log.gameListEmptied, type);
        }

        /// <summary>
        /// Set game permission to empty.
        /// </summary>
        private void EmptiedGamePermission()
        {
            NormalLog("EmptiedGamePermission");
            gamePermissionStatus = ConnectStatus.None;
            // Clears the entries as well as the status, so getGamePermission returns Free for
            // every id afterwards.
            gamePermissions.Clear();
            Core.Log(Log.gamePermissionEmptied);
        }

        #endregion

        private void CheckJSON(JSONNode jsonNode, string noDataMsg, string formatErrMsg)
        {
            // Both messages become exceptions, which the calling Update or buy code catches and
            // turns into its fallback.
            if (jsonNode == null) throw new System.Exception(noDataMsg);
            if (jsonNode.Count == 0) throw new System.Exception(formatErrMsg);
        }

        /// <summary>
        /// 將遊戲加入收藏。
        /// </summary>
        /// <param name="gameId"></param>
        /// <returns></returns>
        public IEnumerator GamePinned(string gameId)
        {
            // With no reachable network the coroutine ends immediately, without a log or any
            // refresh.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                Core.Log("484 GamePinned");
                // The signature covers dyid, gameId and token, in the same order as the URL
                // placeholders before it.
                string aSign = Paths.GetSign(new object[] { Core.ins.dyid, gameId, Core.ins.token });
                string aUrl = string.Format(Paths.apiUrl + Paths.apiLaddFavoriteGame,
                  Core.ins.dyid, gameId, Core.ins.token, aSign);
                WWW www = new WWW(aUrl);
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    // Attaches the view refresh before reloading Favorites, so the button updates
                    // when that reload ends.
                    WebData.onLoadGameListEnd += Core.ins.RefreshGameoverViewBtn;
                    // Reloads the first 100 favorites from position 1 to reflect the change just
                    // made on the server.
                    StartCoroutine(Core.ins.webData.LoadGameList((int)GameListType.Favorites, 1, 100));
                }
                else
                {
                    Core.Log(www.error, LogType.Error);
                }
            }
        }

        /// <summary>
        /// 從收藏中刪除遊戲。
        /// </summary>
        /// <param name="gameId"></param>
        /// <returns></returns>
        public IEnumerator GameDeletePinned(string gameId)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                Core.Log("577 KIM GameDeletePinned");
                string aSign = Paths.GetSign(new object[] { Core.ins.dyid, gameId, Core.ins.token });
                string aUrl = string.Format(Paths.apiUrl + Paths.apiRemoveFavoriteGame,
                  Core.ins.dyid, gameId, Core.ins.token, aSign);
                WWW www = new WWW(aUrl);
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    // Same follow-up as GamePinned: the refresh handler is attached, then
                    // favorites 1 to 100 are reloaded.
                    WebData.onLoadGameListEnd += Core.ins.RefreshGameoverViewBtn;
                    StartCoroutine(Core.ins.webData.LoadGameList((int)GameListType.Favorites, 1, 100));
                }
                else
                {
                    Core.Log(www.error, LogType.Error);
                }
            }
        }

        public IEnumerator BuyGame(string gameId, BuyGameResponse callback)
        {
            NormalLog("Start BuyGame");
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                // The purchase request uses the converted user and game ids produced by
                // ModuleUtility, not dyid and gameId themselves.
                string userId = ModuleUtility.ins.ParseDyIDToUserID(Core.ins.dyid);
                string oldGameId = ModuleUtility.ins.ConvertGameIDToOld(gameId);
                System.DateTime date = System.DateTime.Now;
                // The date and time fields are concatenated without separators or zero padding,
                // then gameId and userId are appended.
                string orderId = string.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}", date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second, date.Millisecond, gameId, userId);
                // Indexing throws KeyNotFoundException if no overview for gameId has been loaded.
                // That ends the coroutine before any request, and the callback is not invoked.
                int price = gameOverviews[gameId].price;
                string url = Paths.GetOldApiFullUrl(Paths.apiBuyGame, userId, oldGameId, BUY_GAME_TYPE, orderId, price);
                NormalLog("buyGame : " + url);
                WWW www = new WWW(url);
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    string json = www.text;
                    NormalLog("Buy Game : {0}", json);
                    try
                    {
                        JSONNode jsonNode = JSONNode.Parse(json);
                        CheckJSON(jsonNode, Log.buyGameNoData, Log.buyGameNoData);
                        ConnectStatus buyGameStauts = (ConnectStatus)jsonNode[Keys.responseStatus].AsInt;
                        // Callback results: (true, balance) on success; (false, -1) for lack of
                        // balance or an account error; (false, 0) for every other failure,
                        // including no network, transport errors and parse errors.
                        if (buyGameStauts == ConnectStatus.Complete)
                        {
                            int balance = jsonNode[Keys.responseBalance].AsInt;
                            callback(true, balance);
                        }
                        else if (buyGameStauts == ConnectStatus.LackOfBalance || buyGameStauts == ConnectStatus.AccountError)
                        {
                            callback(false, -1);
                        }
                        else
                        {
                            callback(false, 0);
                        }
                    }
                    catch (System.Exception e)
                    {
                        ExceptionLog(e);
                        callback(false, 0);
                    }
                }
                else
                {
                    Core.Log(www.error, LogType.Error);
                    callback(false, 0);
                }
            }
            else
            {
                NotReachableInternetLog();
                callback(false, 0);
            }
        }

        public delegate void BuyGameResponse(bool status, int balance);

        /// <summary>
        /// 記錄LOG到LogCenter。
        /// </summary>
        /// <param name="logType"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public IEnumerator LogCenter(LogTypeForApi logType, Dictionary<string, object> param)
        {
            NormalLog("LogCenter : LogType {0}", logType);
            // The body is built from dyid, the log type and the parameters. Because the WWW below
            // receives a byte payload, it sends a POST.
            string post = Paths.GetLogCenterPost(Core.ins.dyid, logType, param);
            UTF8Encoding encoding = new UTF8Encoding();
            System.Collections.Hashtable postHeader = new System.Collections.Hashtable();
            postHeader.Add("Content-Type", "text/json");
            postHeader.Add("Content-Length", post.Length);
            // The body is UTF-8 encoded, and the header table supplies the content type and
            // length. The response is only logged; nothing is returned to the caller.
            WWW www = new WWW(Paths.GetApiFullUrlForPost(Paths.apiLogCenter, post), encoding.GetBytes(post), postHeader);
            NormalLog("LogCenter : {0}", www.url);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                NormalLog("LogCenter complete : {0}", www.text);
            }
            else
            {
                Core.Log(www.error, LogType.Warning);
            }
        }
    }
}
