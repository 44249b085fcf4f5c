/*
 * Signs a phone in against the server and checks both outcomes. Success stores the returned dyid
 * and shows the member on Home. A wrong password opens the error dialog, gives it control and
 * leaves dyid empty.
 */
using PribeLor.SmartTvLobby.Settings;
using Xunit;

public class SignInTests
{
    [Fact]
    public void PhoneSignsInAgainstTheServerAndHomeShowsTheMember()
    {
        using (Lobby lobby = new Lobby())
        {
            lobby.Run(Lobby.Connect(0), "wait 2");
            string log = lobby.Run(Lobby.Login(0, "alice", "alice123"), "wait 2");

            // The log must carry the server reply but never the password. A new member shows 0
            // points.
            Assert.Contains("UserSignIn complete : {\"status\":1,\"dyid\":\"1001\"", log);
            Assert.DoesNotContain("alice123", log);
            Assert.Equal("1001", lobby.host.core.dyid);
            string screen = lobby.host.Dump();
            Assert.Contains("Account \"alice\"", screen);
            Assert.Contains("Value \"0\"", screen);
        }
    }

    [Fact]
    public void WrongPasswordShowsThePasswordErrorDialog()
    {
        using (Lobby lobby = new Lobby())
        {
            lobby.Run(Lobby.Connect(0), "wait 2", Lobby.Login(0, "alice", "wrong"), "wait 2");

            Assert.Contains("Wrong account or password.", lobby.host.Dump());
            Assert.Equal(ControlTarget.Dialog, lobby.host.core.controlTarget);
            Assert.Equal(string.Empty, lobby.host.core.dyid);
        }
    }
}
