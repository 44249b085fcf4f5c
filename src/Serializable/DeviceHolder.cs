/*
 * Parses a tab-separated connect message from a mobile device into six descriptive strings: name,
 * OS, OS version, model, client version and protocol version. A message counts only when its
 * fourth field is exactly Connect; otherwise every field stays null. ToString prints the six
 * values for logging.
 */
using System;

namespace PribeLor.SmartTvLobby.Serializable {
/// <summary>
/// 儲存行動裝置基本資料, ex: ios / android / windows
/// </summary>
[Serializable]
public class DeviceHolder {
    /// <summary>
    /// Zero-based index of the command field, which is the fourth tab-separated field.
    /// </summary>
    const int COMMEND_INDEX = 3;
    const string COMMEND = "Connect";
    const string NAME = "Name";
    const string OS = "OS";
    const string OS_VER = "OSVer";
    const string MODEL = "Model";
    const string CLIENT_VER = "ClientVer";
    const string PROT_VER = "ProtVer";

    public string name;
    public string os;
    public string osVer;
    public string model;
    public string clientVer;
    public string protVer;

    /// <summary>
    /// 設定裝置連線情況
    /// </summary>
    /// <param name="recvMsg"></param>
    public DeviceHolder(string recvMsg) {
        string[] buffer = recvMsg.Split('\t');
        if (buffer.Length > COMMEND_INDEX && buffer[COMMEND_INDEX] == COMMEND) // check valid message
        {
            for (int i = 0; i < buffer.Length; i++) {
                // Each field is split at ':' with the key in slot 0 and the value in slot 1. For
                // example, fields a, b, c, Connect, OS:Android set os to Android. Unknown keys are
                // skipped, and a value that contains ':' keeps only its part before that colon.
                string[] bufferData = buffer[i].Split(':');
                if (bufferData[0] == NAME) {
                    name = bufferData[1];
                } else if (bufferData[0] == OS) {
                    os = bufferData[1];
                } else if (bufferData[0] == OS_VER) {
                    osVer = bufferData[1];
                } else if (bufferData[0] == MODEL) {
                    model = bufferData[1];
                } else if (bufferData[0] == CLIENT_VER) {
                    clientVer = bufferData[1];
                } else if (bufferData[0] == PROT_VER) {
                    protVer = bufferData[1];
                }
            }
        }
    }

    public override string ToString() {
        return string.Format("[DeviceHolder] [name : {0}][os : {1}][osVer : {2}][model : {3}][clientVer : {4}][protVer : {5}]",
            name,
            os,
            osVer,
            model,
            clientVer,
            protVer);
    }
}
}
