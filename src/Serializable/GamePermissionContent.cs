using System;
using PribeLor.SmartTvLobby.Settings;

namespace PribeLor.SmartTvLobby.Serializable {
/// <summary>
/// json专用 :对game detail 图形的权限设置
/// </summary>
[Serializable]
public class GamePermissionContent {
    /// <summary>
    /// Permission for a game id, plus the time left.
    /// </summary>
    public string id;
    public PermissionType permission;
    public int remainingTime;
}
}
