/*
 * Holds a single log type, ADM_ClickSlot, fixed explicitly at 0.
 */
namespace PribeLor.SmartTvLobby.Settings
{
    public enum LogTypeForApi
    {
        ADM_ClickSlot = 0
    }
}
