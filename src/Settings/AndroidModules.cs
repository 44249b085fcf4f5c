/*
 * ScriptableObject holding Android bridge settings: QR texture size, the Resources folder for raw
 * files, a default data path, and the copy lists used by ModuleUtility.CopyModules.
 */
using UnityEngine;
using PribeLor.SmartTvLobby.Serializable;

namespace PribeLor.SmartTvLobby.Settings{
public class AndroidModules : ScriptableObject{
	public int qrWidth = 256;
	public int qrHeight = 256;
	public string resourcesRaw = "raw";
	public string sdataPath = "/data/data/com.pribelor.gamezone2";
	public string mobileControlFolder = "app_remote"; //與手機控制有關的存取檔案

	public AndroidModulesCopyName[] mobileControlCopyData;
	public AndroidModulesCopyData[] copyData;
}
}
