/*
 * Serializable link from a button id to the ViewLayer it opens.
 */
using System;
using PribeLor.SmartTvLobby.Settings;

namespace PribeLor.SmartTvLobby.Serializable {
/// <summary>
/// billboard外圖增加的點按按鈕
/// </summary>
[Serializable]
public class LobbyBillboardNextView {
    public ViewLayer nextView;
    public int id;
}
}
