/*
 * Serializable URL and version of one capture image. ToString emits one bracketed line ending in a
 * newline, so captures can be concatenated.
 */
using System;

namespace PribeLor.SmartTvLobby.Serializable {
[Serializable]//game 詳細內容 的 贊助商廣告輪播圖片
public class GameOverviewCapture {
    public string url;
    public int version;

    public override string ToString() {
        return string.Format("[GameOverviewCapture][{0}][{1}]\n", url, version);
    }
}
}
