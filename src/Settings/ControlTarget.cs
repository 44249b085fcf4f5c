/*
 * Three control targets, valued 0 to 2 in declared order.
 */
namespace PribeLor.SmartTvLobby.Settings
{
    public enum ControlTarget
    {
        CurrentView, Dialog, ChangeLaunchGame
    }
}
