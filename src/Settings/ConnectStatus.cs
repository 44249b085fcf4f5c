namespace PribeLor.SmartTvLobby.Settings
{
    public enum ConnectStatus
    {
        /// <summary>
        /// The server's reply status; None is zero, the status before any reply.
        /// </summary>
        None, Complete, OemError, Preloaded, LackOfBalance, AccountError, PasswordError, MemberTokenFail, LobbyTokenTimeout
    }
}
