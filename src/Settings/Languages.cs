/*
 * Localized text asset whose fields are mostly plain serialized strings or string arrays. Button
 * labels and Android system texts arrive as serialized arrays that InitBtnText and
 * InitAndroidSysText copy into dictionaries. Those two must run before GetBtnText and
 * GetAndroidSysText, which return null until then and for any unknown key.
 */
using System.Collections.Generic;
using UnityEngine;
using PribeLor.SmartTvLobby.Serializable;


namespace PribeLor.SmartTvLobby.Settings
{
    public class Languages : ScriptableObject
    {
        public SingleTextArray[] welcome;
        public string[] lobbyMenu;
        public string serviceLine;
        public string[] lobbyBillboards;
        public string[] lobbyQRCodeHelp;
        public string lobbyNoQRCode;
        public string lobbySearchPhone;
        public string lobbyGetPhone;
        public string lobbyAccountNotVerilied;
        public string lobbyAccountVerilyTip;
        public string lobbyConnectHelp;
        public string[] gameListTitle;
        public string[] gameType;
        public string ratedText;
        public string notLoggedIn;
        public string overviewDetailTitle;
        public string overviewDeveloperTitle;
        public string gameRated;
        public string gamePriceComment;
        public string gamePriceCommentRenminbi;
        public string buyGameSucces;
        public string buyGameError;
        public string dyPointNotEnough;
        public string dyPointLeft;
        public string monthlyRentQ;
        public string monthlyRentPrice;
        public string rechargeTitle;
        public string rechargeMessage;
        public string rechargeAccountField;
        public string rechargeNoDevice;
        public string purchaseRecordTitle;
        public string purchaseRecordNoData;
        public string purchaseRecordData;
        public SwitchAccountLang[] switchAccount;
        public string switchAccountTitle;
        public string customeInfoTitle;
        public string customeInfoContent;
        public string aboutDyTitle;
        public string aboutDyContent;
        public string imageLoadFail;
        /// <summary>
        /// Source for _btnText. Each type may appear at most once, because Dictionary.Add throws on
        /// a repeated key.
        /// </summary>
        public GameOverviewButtonLang[] buttons;
        public string appKeyBack;
        public string appKeyRunGame;
        public string appKeySelect;
        public string appKeyQuit;
        public string dialogQuitTitle;
        public string dialogQuitMessage;
        public string dialogErrorTitle;
        public string dialogAssetErrorTitle;
        public string dialogAssetErrorMessage;
        public string dialogSwitchLobbyAccount;
        public string dialogLobbySignOut;
        public string dialogSignInFail;
        public string dialogPasswordError;
        public string dialogReloginAccount;
        public string dialogAdImageLoadError;
        public string dialogButtonOkey;
        public string dialogButtonCancel;
        public string dialogNoUserIDAndNoist; //必需登入平台账戶并打开ist
        public string dialogSystemErrorTitle;
        public string dialogSystemErrorShutdown; //请联系游戏营运商或重新开机
        public string dialogSystemErrorOem;
        public string dialogNotOpneFromGame;
        public string toastNetworkConnect;
        public string toastNetworkDisconnect;
        public string toastNetworkDisconnectAd;
        public string toastKicked;
        public string changeGameTrans;
        public string doNotTouch;
        public string pleaseConnectDevice;
        public string version;
        public string noGameID;
        public string LoadGameListTimeout;
        public string networkUnusual;
        /// <summary>
        /// Source for _androidSysText, and each key may appear at most once for the same reason.
        /// </summary>
        public AndroidSysText[] androidSysText;

        /// <summary>
        /// Empty until InitBtnText runs, and GetBtnText reads only this dictionary, never buttons
        /// directly.
        /// </summary>
        private Dictionary<GameButtonType, string[]> _btnText = new Dictionary<GameButtonType, string[]>();
        private Dictionary<string, string> _androidSysText = new Dictionary<string, string>();

        /// <summary>
        /// A second call re-adds every type and Dictionary.Add throws, so this must run only once
        /// per instance.
        /// </summary>
        public void InitBtnText()
        {
            foreach (GameOverviewButtonLang l in buttons)
            {
                _btnText.Add(l.type, l.text);
            }
        }

        /// <summary>
        /// Same rule as InitBtnText: call it once per instance.
        /// </summary>
        public void InitAndroidSysText()
        {
            foreach (AndroidSysText l in androidSysText)
            {
                _androidSysText.Add(l.key, l.text);
            }
        }

        /// <summary>
        /// Returns the stored array itself, not a copy, so changing its elements changes what later
        /// lookups return.
        /// </summary>
        public string[] GetBtnText(GameButtonType type)
        {
            if (_btnText.ContainsKey(type))
            {
                return _btnText[type];
            }

            return null;
        }

        /// <summary>
        /// Returns null for an unknown key, and a null key makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        public string GetAndroidSysText(string key)
        {
            if (_androidSysText.ContainsKey(key))
            {
                return _androidSysText[key];
            }

            return null;
        }
    }
}
