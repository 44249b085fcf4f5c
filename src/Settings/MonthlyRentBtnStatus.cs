/*
 * Two button outcomes: Okey is 0 and Cancel is 1.
 */
namespace PribeLor.SmartTvLobby.Settings
{
    public enum MonthlyRentBtnStatus
    {
        Okey, Cancel
    }
}
