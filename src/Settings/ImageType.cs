/*
 * Five image kinds numbered 0 to 4, starting with Ad at 0.
 */
namespace PribeLor.SmartTvLobby.Settings
{
    public enum ImageType
    {
        Ad /* 0 */, AdList, GameList, GameOverview, Capture
    }
}
