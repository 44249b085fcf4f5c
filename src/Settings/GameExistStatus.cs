/*
 * Failure states are negative (-2, -1); NeverInstall is 0, later states count upward to 4.
 */
namespace PribeLor.SmartTvLobby.Settings
{
    public enum GameExistStatus
    {
        InstallFail = -2, InitialFail = -1, NeverInstall = 0, Installing, Installed, NeedUpdate, NeedUpdateModule
    }
}
