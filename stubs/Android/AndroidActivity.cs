// Stand-in for the lobby's Android activity (the Java side reached through
// AndroidJavaClass("com.unity3d.player.UnityPlayer").currentActivity). It keeps plain state, prints
// one line for what a TV would show, and answers the lobby as the real activity does, by
// UnitySendMessage to the lobby's PhoneControlUtility object. Purchases answer unpaid unless a
// test's own call says otherwise.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Android
{
    public class AndroidActivity
    {
        private const string Entry = "PhoneControlUtility";
        // The lobby's GameExistStatus values.
        private const int NeverInstall = 0, Installed = 2;

        private readonly string root;
        /// <summary>Installed games: package name → installed.</summary>
        public readonly HashSet<string> installed = new HashSet<string>();
        /// <summary>Game id → package name, as the lobby hands them over in SetGameItemList.</summary>
        public readonly Dictionary<string, string> gameItems = new Dictionary<string, string>();
        public string tvName = "Living Room TV";
        /// <summary>The OEM code of this TV; unset, the lobby's configured code is taken.</summary>
        public string oem;
        /// <summary>What CheckLobbyUpdate answers: NoNeedUpdate, NeedUpdate or UpdateCheckFail.</summary>
        public string lobbyUpdate = "NoNeedUpdate";
        /// <summary>What the phone answers to a recharge: unpaid, unless a test's own call sets true, or
        /// null for a phone that has not answered yet.</summary>
        public bool? rechargePaid = false;
        /// <summary>The game whose launcher opened the lobby, then the last game launched.</summary>
        public string gamePackage = "com.example.starracer";

        public AndroidActivity(string root)
        {
            this.root = root;
        }

        private static int Show(string line)
        {
            Console.WriteLine("[TV] " + line);
            return 0;
        }

        private static void Answer(string method, string text)
        {
            UnityPlayer.UnitySendMessage(Entry, method, text);
        }

        public string getFileDir() { return Path.Combine(root, "files"); }
        public string CheckSDCardExistToGetFilePath() { return Path.Combine(root, "sdcard"); }
        public int InitQRCode(string path, string oem, string langKey, int remindType) { return 0; }
        public int InitJarValue(string apiUrl, string appLoadUrl, string apiOldUrl, string updateUrl, bool isFullVersion) { return 0; }

        public int getOEM(string defaultOem)
        {
            oem = oem ?? defaultOem;
            Answer("SetOEM", oem);
            return 0;
        }

        public int SetToastResourcePath(string path) { return 0; }
        public int LobbyAliveStart(string dyid, string token, string account) { return Show("lobby alive service for " + account); }
        public int LobbyAccountLogout() { return Show("lobby account signed out"); }
        public int DeviceLogout(int deviceId) { return Show("phone " + deviceId + " signed out"); }
        public string getQRCode(int player) { return string.Format("pair://{0}/{1}/{2}", Uri.EscapeDataString(tvName), oem, player); }

        public int IsGameState(string modulePath, string package, string id, string appLoadPath)
        {
            return installed.Contains(package) ? Installed : NeverInstall;
        }

        public int playGame(string modulePath, string package, string gameName, string dyid, string token, bool notTrial)
        {
            gamePackage = package;
            Show(string.Format("launching {0} ({1}){2}", gameName, package, notTrial ? string.Empty : " as a trial"));
            Answer("SureLaunchGame", package);
            return 0;
        }

        public int DownloadAPKandInstall(string appLoadPath, string gameId, string sdataPath)
        {
            string package;
            if (!gameItems.TryGetValue(gameId, out package)) return Show("download failed: unknown game " + gameId) - 1;
            installed.Add(package);
            return Show("downloaded and installed " + package);
        }

        /// <summary>The package name is read from the APK file (here, its first line).</summary>
        public int InstallAPKFromPath(string path)
        {
            if (!File.Exists(path)) return Show("install failed: no file " + path) - 1;
            string package = File.ReadLines(path).First().Trim();
            installed.Add(package);
            return Show("installed " + package + " from " + path);
        }

        public int UninstallAPK(string package)
        {
            installed.Remove(package);
            return Show("uninstalled " + package);
        }

        public int CallPhoneRecharge(int deviceNum, string account, string dyid)
        {
            Show(string.Format("recharge on phone {0} for {1}", deviceNum, account));
            if (rechargePaid != null) Answer("PhoneChargeResult", rechargePaid.Value ? "true" : "false");
            return 0;
        }

        public int CustomToast(string message, int time) { return Show("toast: " + message); }
        public int ReleaseEntryPoint() { return Show("lobby released"); }
        public int GetStringCallBack(string key, string value) { return Show(string.Format("system text {0} = {1}", key, value)); }

        /// <summary>The host answers with UNITY_ALERTDIALOG_SHOW and the button pressed.</summary>
        public int ShowAlertDiallog(string title, string content, string left, string right)
        {
            return Show(string.Format("alert dialog: {0} | {1} | [{2}] [{3}]", title, content, left, right));
        }

        public int CheckandCompareLastModified(string filePath, string url) { return 0; }

        public string md5(string source)
        {
            return string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(source)).Select(b => b.ToString("x2")));
        }

        // The account and game id schemes are the server's; the stand-in server uses the same ids.
        public string ParseDyIDToUserID(string dyid) { return dyid; }
        public string GameIDConvertToOld(string gameid) { return gameid; }
        public string GetPackageNameFromGame() { return gamePackage; }
        public string CheckMachineInfo() { return tvName; }
        public int ChangeFilePermission(string path) { return 0; }

        /// <summary>The network receiver reports the current state as soon as it is registered.</summary>
        public int registerNetworkBoardcast()
        {
            Answer("NetworkState", "true");
            return 0;
        }

        public int getVerCode() { return 1; }
        public string getVerName() { return "1.0.0"; }
        public int isGameCanUninstall() { return 1; }

        public int SetGameItemList(string id, string packageName)
        {
            gameItems[id] = packageName;
            return 0;
        }

        public int CheckMobileConnect() { return 0; }
        public int OpenGame() { return Show("game opened: " + gamePackage); }

        public int CheckLobbyUpdate()
        {
            Answer("LobbyUpdate", lobbyUpdate);
            return 0;
        }

        public int StartDownloadLobbyApk() { return Show("downloading the lobby update"); }
    }
}
