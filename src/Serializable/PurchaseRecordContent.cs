/*
 * Serializable record pairing an item name with an array of strings.
 */
using System;

namespace PribeLor.SmartTvLobby.Serializable {
/// <summary>
/// 儲存的json格式
/// </summary>
[Serializable]
public class PurchaseRecordContent {
    public string itemName;
    public string[] data;
}
}
