/*
 * Serializable menu label and content text for one SwitchAccountType, so JSON can supply both
 * strings per type.
 */
using System;
using PribeLor.SmartTvLobby.Settings;

namespace PribeLor.SmartTvLobby.Serializable {
/// <summary>
/// lobby左上角顯示user名稱的565的下拉選單 menu字串 + content字串，使用在json
/// </summary>
[Serializable]
public class SwitchAccountLang {
    public SwitchAccountType type;
    public string menu;
    public string content;
}
}
