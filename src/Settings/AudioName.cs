/*
 * Names five audio entries, numbered 0 through 4 in declared order.
 */
namespace PribeLor.SmartTvLobby.Settings
{
    public enum AudioName
    {
        PribelorLogo, BackgroundMusic, Focus, Click, Error
    }
}
