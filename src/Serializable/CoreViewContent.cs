/*
 * Serializable pairing of a ViewLayer with the View that manages it, so a list can map layers to
 * managers.
 */
using System;
using PribeLor.SmartTvLobby.Settings;
using PribeLor.SmartTvLobby.Manager;

namespace PribeLor.SmartTvLobby.Serializable {
/// <summary>
/// 設定各目錄下的Core是誰來管理
/// </summary>
[Serializable]
public class CoreViewContent {
    public ViewLayer viewLayer;
    public View viewManager;
}
}
