/*
 * Four permission kinds numbered 0 to 3, ending with NoGameID at 3.
 */
namespace PribeLor.SmartTvLobby.Settings
{
    public enum PermissionType
    {
        Trial, MonthlyRent, Free, NoGameID
    }
}
