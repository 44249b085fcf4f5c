/*
 * Serializable touch button: object name and id, the view it opens, and its border type.
 */
using System;

namespace PribeLor.SmartTvLobby.Serializable {
/// <summary>
/// 娛樂遊戲中，外圍按鈕
/// </summary>
[Serializable]
public class LobbyTouchItem
{
    public string objName;
    public int objId;
    public LobbyBillboardNextView touchNextView;
    public LobbyItemBoreder.BorderType borderType;
}
}
