/*
 * Numbering starts at 1 via baseVal, so Rantlist is 2 through VerifiedStatus at 5.
 */
namespace PribeLor.SmartTvLobby.Settings
{
    public enum LobbyGetUserType
    {
        baseVal = 1, Rantlist, Favoritelist, Usedlist, VerifiedStatus
    }
}
