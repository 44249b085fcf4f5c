namespace PribeLor.SmartTvLobby.Settings
{
    /// <summary>
    /// Three account actions numbered 0 to 2 in declared order.
    /// </summary>
    public enum SwitchAccountType
    {
        SwitchLobbyAccount, ExitLobbyAccount, ReloginAccount
    }
}
