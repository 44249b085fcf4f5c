/*
 * Connects the Unity lobby to the running Android activity through JNI calls. Awake gets the
 * current activity, replaces the data and save paths with ones the activity reports, and copies
 * raw resource files into per-module folders under the data path. Start pushes URL constants to
 * the activity, switches off the Manager object and the update executor, and requests OEM data,
 * with a 60-second check that shows a quit dialog if no OEM code has arrived. Most other methods
 * forward a call to the activity by method name and return or log its int or string result. QR
 * textures are cached per player.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using PribeLor.SmartTvLobby;
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.Settings;
using PribeLor.SmartTvLobby.Serializable;
using Antares.QRCode;

namespace PribeLor.SmartTvLobby.PhoneControl{
public class ModuleUtility : MonoBehaviour {
    /// <summary>
    /// Singleton set in Awake; Start and LoseSetOem call through it, so it is null for any caller
    /// that runs before this component's Awake.
    /// </summary>
    public static ModuleUtility ins;

    public AndroidModules settings;
    public SystemConfigs configs;

    private AndroidJavaClass cls_UnityPlayer;
    /// <summary>
    /// Current Android activity, set in InitAndroidPlugins. Every bridge call below uses it, so it
    /// must be set before SetFileDir or any bridge method runs.
    /// </summary>
    private AndroidJavaObject obj_MainActivity;
    public AndroidJavaObject MainActivity{get{return obj_MainActivity;}}

    //set from unity
    public GameObject manager;
    public GameObject LoadingOem; //oem data 載入完成前，不執行其他動作
    public GameObject LoadingBg;  //oem data 載入完成前進入的背景

    /// <summary>
    /// Cache from player number to QR texture; GetDevQREncode fills it and only ClearQRcodeTable
    /// empties it.
    /// </summary>
    private Dictionary<int, Texture> qrCodeTable = new Dictionary<int, Texture>();

    // Android file Path
    public string localSavePath = string.Empty;
    /// <summary>
    /// Interim value only: Awake first copies settings.sdataPath here, then SetFileDir replaces it
    /// with the activity's getFileDir result, and all module paths are built from that result.
    /// </summary>
    public string sdataPath = string.Empty;

    /// <summary>
    /// Order matters here: the activity must be fetched before SetFileDir calls it, and SetFileDir
    /// must set sdataPath before CopyModules writes files under it.
    /// </summary>
    void Awake() {
        Debug.Log("ModuleUtility Awake");
        ins = this;
        Debug.Log(string.Format("localSavePath : {0}", localSavePath));
        Debug.Log(string.Format("sdataPath : {0}", sdataPath));
        sdataPath = settings.sdataPath;

        //write into persisten access folder
        localSavePath = Application.persistentDataPath; //ios

        InitAndroidPlugins();

        SetFileDir();

        // write to datafolder to /sdc/Android/data/com.pribelor.gamezone2/
        CopyModules();

        //check data and pic path
        configs.paths.CheckSaveDataPath();
        configs.paths.CheckSaveImagePath();

        Debug.Log(string.Format("localSavePath : {0}", localSavePath));
        Debug.Log(string.Format("sdataPath : {0}", sdataPath));
    }

    /// <summary>
    /// Runs after Awake, so the activity and paths are ready. InitJarValue also reads
    /// Core.ins.configs, so Core.ins must be set by then.
    /// </summary>
    void Start()
    {
        InitJarValue();
        Debug.Log("ModuleUtility Start");
        // GameObject.Find returns only active objects, so Manager and PhoneControlUtility must be
        // active in the scene when Start runs.
        manager = GameObject.Find("Manager");
        manager.SetActive(false); //don't run the Core until get the OEM data from Google Sheet
        GameObject.Find("PhoneControlUtility").GetComponent<LobbyUpdateExecutor>().enabled = false; //在sheet抓回Oem資料之前不該做自動更新動作

        // Starts the OEM request and the 60-second fallback; nothing here waits for the reply.
        ins.getOEM(); //Get Google Sheet
    }


    /// <summary>
    /// Mobile-control files go into settings.mobileControlFolder, and each game's files go into a
    /// folder named by its gameId, both under sdataPath. Every file is deleted and rewritten on
    /// each launch.
    /// </summary>
    public void CopyModules()
    {
        //移動手機版jar讀檔檔案路徑
        foreach(AndroidModulesCopyName node in settings.mobileControlCopyData)
        {
            Write2DataFolderFromRaw(settings.mobileControlFolder, node.rawDataName, node.destName);
        }

        //移動各遊戲資料檔案到要存放的路徑
        foreach (AndroidModulesCopyData module in settings.copyData)
        {
            foreach(AndroidModulesCopyName name in module.names)
            {
                Write2DataFolderFromRaw(module.gameId, name.rawDataName, name.destName);
            }
        }
    }


    #region Basic Function
    private void InitAndroidPlugins()
    {
        cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // Reads UnityPlayer's static currentActivity field to get the running Android activity.
        obj_MainActivity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }
    private void SetFileDir()
    {
        Debug.Log(string.Format("SetFileDir start-> sdataPath:{0} localSavePath:{1}", sdataPath, localSavePath));
        // Replaces both values set in Awake: sdataPath becomes the activity's file directory, and
        // localSavePath becomes whatever path CheckSDCardExistToGetFilePath reports.
        sdataPath = obj_MainActivity.Call<string>("getFileDir");
        localSavePath = obj_MainActivity.Call<string>("CheckSDCardExistToGetFilePath");
        Debug.Log(string.Format("SetFileDir end-> sdataPath:{0} localSavePath:{1}", sdataPath, localSavePath));
    }
    #endregion


    #region For QRcode
    public void InitQRCode() {
        // The remind type is passed as its int value; the int result is only logged.
        int result = obj_MainActivity.Call<int>("InitQRCode", sdataPath, Core.ins.OemCode, Core.ins.configs.langKey, (int)ScanRemindType.Text);
        Core.Log("Unity InitQRcode:" + result);
    }
    #endregion


    #region For jar 常數
    public void InitJarValue()
    {
        int result = obj_MainActivity.Call<int>("InitJarValue", Core.ins.configs.paths.apiUrlForJar, Core.ins.configs.paths.appLoadUrl, Core.ins.configs.paths.apiOldUrl, Core.ins.configs.paths.Lobbyupdateurl, Core.ins.configs.paths.isFullVersion);
        Core.Log("InitJarValue result: " + result);
    }
    #endregion


    #region OEM 判斷是否進行讀取oem前移
    public void getOEM()
    {
        // Schedules LoseSetOem after 60 seconds in every case; LoseSetOem acts only if
        // Core.ins.OemCode is still null or empty by then.
        Invoke("LoseSetOem",60);

        // Overwrites any LoadingBg and LoadingOem set in the inspector with new instances of the
        // Resources prefabs.
        LoadingBg = Instantiate(Resources.Load("prefabs/LogoBg")) as GameObject;
        LoadingOem = Instantiate(Resources.Load("prefabs/LoadingOem")) as GameObject;

        int result = obj_MainActivity.Call<int>("getOEM", Core.ins.configs.oem);
        Core.Log("getOEM: " + result);
    }

    void LoseSetOem()
    {
        if (string.IsNullOrEmpty(Core.ins.OemCode))
        {
            Debug.Log("LoseSetOem: " + Core.ins.OemCode);
            // The handler is subscribed before the dialog is shown so that the button reply is
            // caught. The three-argument AndroidDialog passes an empty right-button text.
            Entry.ins.OnAndroidDailogCallback += OnAndroidDailogQuitApp;
            ins.AndroidDialog(Core.ins.configs.languages.dialogErrorTitle, Core.ins.configs.languages.dialogSystemErrorOem, Core.ins.configs.languages.dialogButtonOkey);
        }
    }
    #endregion

    /// <summary>
    /// 跳出alert Dialog，按下確認按鈕結束遊戲
    /// </summary>
    /// <param name="status">有按下左鍵</param>
    private void OnAndroidDailogQuitApp(AndroidDialogReturn status)
    {
        // Quits only on the left button, which is the one button LoseSetOem labels. Release asks
        // the activity to release its entry point before the app exits.
        if (status == AndroidDialogReturn.UNITY_ALERTDIALOG_LEFTCLICK)
        {
            Debug.Log("Application Quit");
            ins.Release();
            Application.Quit();
        }
        // Unsubscribes on any reply, so the handler runs once per subscription.
        Entry.ins.OnAndroidDailogCallback -= OnAndroidDailogQuitApp;
    }

    public void SetToastResourcePath()
    {
        string path = Core.ins.configs.paths.GetSaveImagePath(Core.ins.configs.paths.toastBackground);
        Core.Log("SetToastResourcePath : " + path);
        // The PNG is written to the save image path first; then only that path is handed to the
        // activity.
        File.WriteAllBytes(path, Core.ins.configs.toastImage.EncodeToPNG());
        obj_MainActivity.Call<int>("SetToastResourcePath", path);
    }
    
    #region 大廳服務
    public void LobbyAliveStart(string dyid, string token)
    {
        obj_MainActivity.Call<int>("LobbyAliveStart", dyid, token, Core.ins.currentAccount);
    }
    public void LobbyAccountLogout()
    {
        Debug.Log("LobbyAccountLogout");
        obj_MainActivity.Call<int>("LobbyAccountLogout");
    }
    #endregion

    #region For Device Logout
    public void DeviceLogout(int deviceId)
    {
        Core.Log("DeviceLogout : " + deviceId);
        obj_MainActivity.Call<int>("DeviceLogout", deviceId);
    }
    #endregion

    #region For QRCode
    public Texture GetDevQREncode(int player)
    {
        // A cache hit skips the activity call. A null texture from a failed encode is cached too,
        // so later calls for that player return null until ClearQRcodeTable runs.
        if (qrCodeTable.ContainsKey(player))
        {
            return qrCodeTable[player];
        }
        string qrStr = obj_MainActivity.Call<string>("getQRCode", player);
        Core.Log("QRCode : " + qrStr);
        Texture tex_LogoQR = QRCodeProcessor.Encode(qrStr, settings.qrWidth, settings.qrHeight);
        if (tex_LogoQR == null) Debug.Log("QRCode Texture == null");
        qrCodeTable.Add(player, tex_LogoQR);
        return tex_LogoQR;
    }
    /// <summary>
    /// 清除QRCode Table快取
    /// </summary>
    public void ClearQRcodeTable()
    {
        qrCodeTable.Clear();
    }
    #endregion

    /// <summary>
    /// 查詢遊戲目前的安裝狀態
    /// </summary>
    /// <param name="id"></param>
    /// <param name="package"></param>
    /// <returns></returns>
    public GameExistStatus IsGameState(string id, string package)
    {
        Core.Log(string.Format("IsGameState : {0} {1}", id, package));
        // The activity's int is cast straight to GameExistStatus. The call passes the module path
        // {sdataPath}/{id}/ and the app load path for the current OEM code. An int that matches no
        // member skips every branch and is only logged.
        GameExistStatus result = (GameExistStatus)obj_MainActivity.Call<int>("IsGameState", GetModulePath(id), package, id, Core.ins.configs.paths.GetAppLoadPath(Core.ins.OemCode));

        if (result == GameExistStatus.Installed)
        {
            Core.Log("Game have installed : " + id + " " + package);
        }
        else if(result == GameExistStatus.InitialFail)
        {
            Core.Log("Install initial fail : " + id + " " + package);
        }
        else if(result == GameExistStatus.InstallFail)
        {
            Core.Log("Install fail : " + id + " " + package);
        }
        else if(result == GameExistStatus.NeverInstall)
        {
            Core.Log("Never installed : " + id + " " + package);
        }
        else if(result == GameExistStatus.Installing)
        {
            Core.Log("Installing : " + id + " " + package);
        }
        else if(result == GameExistStatus.NeedUpdate)
        {
            Core.Log("Game Need Update : " + id + " " + package);
        }
        else if (result == GameExistStatus.NeedUpdateModule)
        {
            Core.Log("Game Need Update Module : " + id + " " + package);
        }
        
        Core.Log(result);
        return result;
    }

    public void LaunchGame(string id, string package, string gameName, bool notTrial)
    {
        // Any state other than Installed returns silently, with no message and no download.
        if (IsGameState(id, package) != GameExistStatus.Installed)
        {
            return;
        }
            
        // Saves the package name in PlayerPrefs under RestartPackagename before the launch call.
        PlayerPrefs.SetString("RestartPackagename", package);
        Core.Log(string.Format("LaunchGame : {0} {1} {2} {3}", id, package, gameName, notTrial));
        // Input is switched off before handing over to the game; nothing in this method switches
        // it back on.
        Core.ins.canControl = false;
        obj_MainActivity.Call<int>("playGame", GetModulePath(id), package, gameName, Core.ins.dyid, Core.ins.token, notTrial);
    }

    public void DownloadAPKandInstall(string gameId)
    {
        Core.Log("Download and install apk : " + gameId);
        obj_MainActivity.Call<int>("DownloadAPKandInstall", Core.ins.configs.paths.GetAppLoadPath(Core.ins.OemCode), gameId, sdataPath);
    }

    public void InstallAPKFromPath(string path)
    {
        Core.Log("InstallAPKFromPath : " + path);
        obj_MainActivity.Call<int>("InstallAPKFromPath", path);
    }

    public void RemoveAPK(string package)
    {
        Core.Log("Uninstall game : " + package);
        obj_MainActivity.Call<int>("UninstallAPK", package);
    }

    public bool CallPhoneRecharge()
    {
        Core.Log("CallPhoneRecharge");

        // With no devices, returns false before asking Entry for a device number.
        if (Entry.ins.devices.Count == 0)
        {
            Core.Log("CallPhoneRecharge : device count = 0");
            return false;
        }

        int deviceNum = Entry.ins.GetMinDeviceNum();
        // The device number is passed to the recharge view even when it is the INVALID_DEVICE_NUM rejected just
        // below.
        Core.ins.GetViewManager<RechargeView>(ViewLayer.Recharge).deviceNum = deviceNum;
        Debug.Log("DeviceNum: " + deviceNum);
        if (deviceNum == Entry.INVALID_DEVICE_NUM)
        {
            Core.Log("CallPhoneRecharge : Invalid device number");
            return false;
        }

        // Reached only with a valid device number; returns true without checking the activity's
        // int result.
        obj_MainActivity.Call<int>("CallPhoneRecharge", deviceNum, Core.ins.currentAccount, Core.ins.dyid);
        return true;
    }


    /// <summary>
    /// true : 顯示load帶入讀取畫面
    /// </summary>
    public bool IsGameLoading(string id)
    {
        return true;
    }

    public void CustomToast(string msg)
    {
        CustomToast(msg, 3000);
    }

    public void CustomToast(string msg, int timelimit)
    {
		obj_MainActivity.Call<int>("CustomToast", msg, timelimit);
	}

    public void Release()
    {
        Core.Log("Release Lobby");
        obj_MainActivity.Call<int>("ReleaseEntryPoint");
    }

    public void GetStringCallback(string key, string val)
    {
        obj_MainActivity.Call<int>("GetStringCallBack", key, val);
    }

    /// <summary>
    /// 顯示android dialog
    /// </summary>
    /// <param name="title"></param>
    /// <param name="content"></param>
    /// <param name="leftBtnText"></param>
    /// <param name="rightBtnText"></param>
    public void AndroidDialog(string title, string content, string leftBtnText, string rightBtnText)
    {
		obj_MainActivity.Call<int>("ShowAlertDiallog", title, content, leftBtnText, rightBtnText);
    }
    /// <summary>
    /// 顯示android dialog
    /// </summary>
    /// <param name="title"></param>
    /// <param name="content"></param>
    /// <param name="btnText"></param>
    public void AndroidDialog(string title, string content, string btnText)
    {
        // Passes an empty right-button text; LoseSetOem uses this form.
        AndroidDialog(title, content, btnText, string.Empty);
    }

   /// <summary>
   /// 確認檔案最後一次更新時間
   /// </summary>
   /// <param name="filePath"></param>
   /// <param name="url"></param>
    public void CompareLastModified(string filePath, string url)
    {
       obj_MainActivity.Call<int>("CheckandCompareLastModified", filePath, url);
    }

    public string MD5(string source)
    {
        return obj_MainActivity.Call<string>("md5", source);
    }

    public string ParseDyIDToUserID(string dyid)
    {
        return obj_MainActivity.Call<string>("ParseDyIDToUserID", dyid);
    }

    public string ConvertGameIDToOld(string gameid)
    {
        return obj_MainActivity.Call<string>("GameIDConvertToOld", gameid);
    }
    public string GetPackageNameFromGame()
    {
        return obj_MainActivity.Call<string>("GetPackageNameFromGame");
    }

    public string CheckMachineInfo()
    {
        return obj_MainActivity.Call<string>("CheckMachineInfo");
    }

    public void ChangeFilePermission(string path)
    {
        int result = obj_MainActivity.Call<int>("ChangeFilePermission", path);
        // The activity returns 0 on success. Any other value only logs a warning, so callers
        // continue either way.
        if(result != 0)
        {
            Debug.LogWarning("Change File Permission fail : " + path);
        }
        else
        {
            Debug.Log("Change File Permission success : " + path);
        }
    }

    public void RegisterNetworkBoardcast()
    {
        Core.Log("RegisterNetworkBoardcast");
        int result = obj_MainActivity.Call<int>("registerNetworkBoardcast");
        Core.Log("RegisterNetworkBoardcast result: " + result);
    }

    public int GetVersionCode()
    {
        return obj_MainActivity.Call<int>("getVerCode");
    }
    public string GetVersionName()
    {
        return obj_MainActivity.Call<string>("getVerName");
    }

    public bool IsGameCanUninstall()
    {
        Debug.Log("IsGameCanUninstall");
        // Only an int of 1 counts as true; every other value is false.
        bool result = obj_MainActivity.Call<int>("isGameCanUninstall") == 1;
        Debug.Log(string.Format("IsGameCanUninstall result : {0}", result));
        return result;
    }

    public void SetGameItemList(string id, string packageName)
    {
        Debug.Log(string.Format("SetGameItemList : {0} {1}", id, packageName));
        obj_MainActivity.Call<int>("SetGameItemList", id, packageName);
    }

    #region Tool funtion
    /// <summary>
    /// Example: moduleFolder app_remote and destName a.bin copy Resources raw/&lt;rawDataName&gt;
    /// to {sdataPath}/app_remote/a.bin. A folder created here gets its permission changed through
    /// the activity.
    /// </summary>
    private void Write2DataFolderFromRaw(string moduleFolder, string rawDataName, string destName)
    {
        string writeToFolder = string.Format("{0}/{1}", sdataPath, moduleFolder);
        if (!Directory.Exists(writeToFolder))
        {
            Core.Log(writeToFolder + " not exist.");
            Directory.CreateDirectory(writeToFolder);
            Core.Log("Create directory : " + writeToFolder);
            ChangeFilePermission(writeToFolder);
        }
        string path = string.Format("{0}/{1}", writeToFolder, destName);
        if (File.Exists(path))
        {
            // Deleting first matters because FileMode.OpenOrCreate does not truncate; without it,
            // a shorter new file would keep the old file's trailing bytes.
            File.Delete(path);
        }

        //利用TextAsset來讀檔
        TextAsset textasset = Resources.Load(string.Format("{0}/{1}", settings.resourcesRaw , rawDataName)) as TextAsset;
        FileStream stream = File.Open(path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(textasset.bytes);
        writer.Close();
        stream.Close();
    }

    private string GetModulePath(string id)
    {
        // The trailing slash is part of the module path passed to IsGameState and playGame.
        return string.Format("{0}/{1}/", sdataPath, id);
    }
    #endregion

    /// <summary>
    /// 第一次 jar代表網路準備完成，發出通知上來
    /// </summary>
    public void RestartCheckMobileConnect()
    {
        obj_MainActivity.Call<int>("CheckMobileConnect");
    }

    // 测试用
    public void OpenGame()
    {
        obj_MainActivity.Call<int>("OpenGame");
    }
}
}
