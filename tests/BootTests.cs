/*
 * Boots a default Lobby and uses the order of lines in its log to check three things: the OEM
 * query follows ModuleUtility's Awake, Logo starts after SetOEM, and Welcome ends up current and
 * on screen.
 */
using PribeLor.SmartTvLobby.Settings;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootsThroughTheOemHandshakeAndTheLogoToWelcome()
    {
        using (Lobby lobby = new Lobby())
        {
            string log = lobby.Output;
            Assert.True(log.IndexOf("ModuleUtility Awake") < log.IndexOf("getOEM"));
            Assert.True(log.IndexOf("SetOEM: 029") < log.IndexOf("Start view Logo"));
            Assert.Contains("Start view Welcome", log);
            Assert.Equal(ViewLayer.Welcome, lobby.host.core.currentView);
            Assert.Contains("Welcome1(Clone)", lobby.host.Dump());
        }
    }
}
