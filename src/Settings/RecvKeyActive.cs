/*
 * Key action states with explicit values: None 0, Dn 1, Up 2.
 */
namespace PribeLor.SmartTvLobby.Settings
{
    public enum RecvKeyActive
    {
        None = 0, Dn = 1, Up = 2
    }
}
