/*
 * Center is explicitly 0, followed by Up, Down, Left, Right as 1 to 4.
 */
namespace PribeLor.SmartTvLobby.Settings
{
    public enum Direction
    {
        Center = 0, Up, Down, Left, Right
    }
}
