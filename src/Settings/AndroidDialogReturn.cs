/*
 * Two dialog click results: left click is 0, right click is 1.
 */
namespace PribeLor.SmartTvLobby.Settings
{
    public enum AndroidDialogReturn
    {
        UNITY_ALERTDIALOG_LEFTCLICK, UNITY_ALERTDIALOG_RIGHTCLICK
    }
}
