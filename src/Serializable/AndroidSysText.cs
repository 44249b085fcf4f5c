using System;

namespace PribeLor.SmartTvLobby.Serializable {
/// <summary>
/// A single key/text pair.
/// </summary>
[Serializable] //android system text key/value type
public class AndroidSysText {
    public string key;
    public string text;
}
}
