namespace PribeLor.SmartTvLobby.Settings
{
    /// <summary>
    /// Twelve statuses from Connect at 0; KeyExec here is 8, not 3 as in RecvKeyCode.
    /// </summary>
    public enum RecvStatus
    {
        Connect = 0, Disconnect, KeyBack, KeyEnter, KeyUp, KeyDown, KeyLeft, KeyRight, KeyExec, MsgNotify, Foreground, Background,
    }
}
