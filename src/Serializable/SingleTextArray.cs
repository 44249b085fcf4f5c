/*
 * Serializable wrapper holding a single array of strings.
 */
using System;

namespace PribeLor.SmartTvLobby.Serializable {
/// <summary>
/// 娛樂遊戲中的包含一個文字陣列
/// </summary>
[Serializable]
public class SingleTextArray {
    public string[] text;
}
}
