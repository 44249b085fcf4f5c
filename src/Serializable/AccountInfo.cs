/*
 * Serializable login record for an account on a device. It builds a storage key from username and
 * device id, offers a copy helper, and has a ToString that masks the password.
 */
using System;
using UnityEngine;

namespace PribeLor.SmartTvLobby.Serializable {
/// <summary>
/// 儲存登入大廳需要的key
/// </summary>
[Serializable]
public class AccountInfo {
    //登入大廳device固定為 -1
    public const int LOBBY_DEVICEID = -1;

    /// <summary>
    /// Key: username + "_" + deviceId
    /// </summary>
    public string SaveKey {
        get {
            // Example: username user1 with the lobby device id -1 gives user1_-1.
            return string.Format("{0}_{1}", username, deviceId); 
        }
    }

    public int deviceId;
    public string username;
    public string password;
    public DeviceHolder device;
    public bool notShowErr;

    /// <summary>
    /// Copies field by field; device is a reference, so the clone and the source share the same
    /// DeviceHolder.
    /// </summary>
    public static AccountInfo Clone(AccountInfo source) {
        return new AccountInfo() {
            deviceId = source.deviceId,
            username = source.username,
            password = source.password,
            device = source.device,
            notShowErr = source.notShowErr
        };
    }

    public override string ToString() {
        return string.Format("[AccountInfo] [deviceId: {0}][username: {1}][password: {2}][device: {3}][isAutoSignIn: {4}]",
            deviceId, username, "***", device, notShowErr);
    }

}

}
