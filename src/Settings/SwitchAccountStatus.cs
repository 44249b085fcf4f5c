namespace PribeLor.SmartTvLobby.Settings
{
    /// <summary>
    /// Two view states: MainView is 0 and SubView is 1.
    /// </summary>
    public enum SwitchAccountStatus
    {
        MainView, SubView
    }
}
