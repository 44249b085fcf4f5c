/*
 * Three game list kinds: AllGame is 0, Favorites 1, Recent 2.
 */
namespace PribeLor.SmartTvLobby.Settings
{
    public enum GameListType
    {
        AllGame/* 0 */, Favorites, Recent
    }
}
