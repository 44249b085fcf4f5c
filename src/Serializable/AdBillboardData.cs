/*
 * JSON shape of one advertising billboard: its slot, image source and version, its type, and the
 * game, page or lobby menu it points to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PribeLor.SmartTvLobby.Settings;

namespace PribeLor.SmartTvLobby.Serializable {

/// <summary>
/// json專用,不要有field沒有定義
/// </summary>
[Serializable]
public class AdBillboardData {
    public int slot;
    public string imageUrl;
    public int imageVersion;
    public AdBillboardType type;
    public string gameId;
    public List<string> detailList = new List<string>();

    public ViewLayer jumpPage;
    public LobbyMenuId lobbyMenu;

    /// <summary>
    /// Matches on type and gameId only, so ads in different slots or with different images count as
    /// equal when those two fields agree.
    /// </summary>
    public static bool Equal(AdBillboardData data1, AdBillboardData data2) {
        return data1.type == data2.type && data1.gameId == data2.gameId;
    }
}
}
