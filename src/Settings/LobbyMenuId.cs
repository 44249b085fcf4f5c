/*
 * Three menu ids numbered 0 to 2, with None last at 3.
 */
namespace PribeLor.SmartTvLobby.Settings
{
    public enum LobbyMenuId
    {
        Game, Member, Connect, None
    }
}
