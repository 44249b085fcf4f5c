using System;

namespace PribeLor.SmartTvLobby.Serializable {
/// <summary>
/// 對應json, AndroidSys.json定義Lobby 會自動複製在sdcard中遊戲的packageName和 file name
/// </summary>
[Serializable]
public class PreloadedGameContent {
    /// <summary>
    /// sourceName is copied to targetName for the game with this id and packageName.
    /// </summary>
    public string id;

    public string packageName;

    public string sourceName;

    public string targetName;
}
}
