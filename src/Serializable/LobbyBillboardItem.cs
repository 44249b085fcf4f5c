/*
 * Serializable layout for one lobby tile: its center Transform, a target for each of four move
 * directions, loading and failure indicators, and a border type. Each target gives an id, a
 * Transform and a menu.
 */
using System;
using UnityEngine;
using PribeLor.SmartTvLobby.Settings;

namespace PribeLor.SmartTvLobby.Serializable {
/// <summary>
/// lobby下的game icon.負責處理每個圖塊的設定
/// 一個圖片包含一個向上向下向左向外箭頭的方向按鈕
/// </summary>
[Serializable]
public class LobbyBillboardItem {
    public Transform centra; //image中央
    public LobbyBillboardItemTarget up; //往上換
    public LobbyBillboardItemTarget down; //往下換
    public LobbyBillboardItemTarget left; //往左換
    public LobbyBillboardItemTarget right; //往右換
    public GameObject loading;
    public GameObject loadFail;
    public LobbyItemBoreder.BorderType borderType;
}

[Serializable]
public class LobbyBillboardItemTarget {
    public int id;
    public Transform target;
    public LobbyMenuId menu;
}
}
