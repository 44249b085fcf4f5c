/*
 * Values differ from same-named RecvStatus members: KeyBack is 1 here but 2 there.
 */
namespace PribeLor.SmartTvLobby.Settings
{
    public enum RecvKeyCode
    {
        None = 0, KeyBack, KeyEnter, KeyExec, KeyUp, KeyDown, KeyLeft, KeyRight
    }
}
