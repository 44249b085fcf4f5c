/*
 * Checks pairing before any account is signed in: the welcome steps and their pairing QR code,
 * phones connecting and disconnecting, the connect screen when every slot is taken, and phone or
 * keyboard keys acting as the remote. Each test starts from a fresh Lobby and feeds it phone
 * messages and key commands through Run.
 */
using PribeLor.SmartTvLobby.PhoneControl;
using PribeLor.SmartTvLobby.Settings;
using UnityEngine;
using Xunit;

public class PairingTests
{
    [Fact]
    public void WelcomeStepsGoForwardAndBackWithAQrCodeForAFreeSlot()
    {
        using (Lobby lobby = new Lobby())
        {
            Assert.Contains("Title \"Welcome\"", lobby.host.Dump());
            // The QR texture must be at least 200 pixels wide. The logged pair URL carries the TV
            // name URL-escaped, so its space appears as %20.
            Texture qr = GameObject.Find("QRCode").GetComponent<MeshRenderer>().material.mainTexture;
            Assert.True(qr.width >= 200);
            Assert.Contains("QRCode : pair://Living%20Room%20TV/029/0", lobby.Output);

            lobby.Run("key DownArrow", "wait 1");
            Assert.Contains("Title \"Your phone is the remote\"", lobby.host.Dump());
            lobby.Run("key LeftArrow", "wait 1");
            Assert.Contains("Title \"Welcome\"", lobby.host.Dump());
            // Escape on the first welcome step quits the app and releases the lobby.
            lobby.Run("key Escape", "wait 1");
            Assert.True(lobby.host.Quit);
            Assert.Contains("[TV] lobby released", lobby.Output);
        }
    }

    [Fact]
    public void APhoneConnectingSkipsWelcomeAndItsDisconnectDropsItsAccount()
    {
        using (Lobby lobby = new Lobby())
        {
            // A connect message skips the welcome steps, goes straight to Home and lists the phone
            // under its name. Its Disconnect empties Entry.ins.devices, unbinds any account on
            // device 1 and removes the name from the screen.
            lobby.Run(Lobby.Connect(1, "iOS", "iPhone"), "wait 2");
            Assert.Equal(ViewLayer.Home, lobby.host.core.currentView);
            Assert.Contains("Name \"Phone1\"", lobby.host.Dump());

            lobby.Run(Lobby.Login(1, "alice", "alice123"), "wait 2");
            Assert.Contains(lobby.host.core.accountList.Values, a => a.deviceId == 1);
            lobby.Run("android RecvMsg 1\\t2\\t1\\tDisconnect", "wait 1");
            Assert.Empty(Entry.ins.devices);
            Assert.DoesNotContain(lobby.host.core.accountList.Values, a => a.deviceId == 1);
            Assert.DoesNotContain("Phone1", lobby.host.Dump());
        }
    }

    [Fact]
    public void ConnectScreenShowsAFreedSlotsCodeAndReturnsHomeWhenAPhoneConnects()
    {
        using (Lobby lobby = new Lobby())
        {
            // Phones 0 and 1 fill every slot, so the connect screen shows the full message until a
            // disconnect frees slot 0. A new connection on that slot then returns to Home.
            lobby.Run(Lobby.Connect(0), "wait 2", Lobby.Connect(1), "wait 2");
            lobby.Press(GameButtonType.ToConnect);
            Assert.Equal(ViewLayer.Connect, lobby.host.core.currentView);
            Assert.Contains("All phone slots are in use.", lobby.host.Dump());
            lobby.Run("android RecvMsg 1\\t2\\t0\\tDisconnect", "wait 1");
            Assert.DoesNotContain("All phone slots are in use.", lobby.host.Dump());

            lobby.Run("key RightArrow", "wait 1");
            lobby.Run(Lobby.Connect(0), "wait 2");
            Assert.Equal(ViewLayer.Home, lobby.host.core.currentView);
        }
    }

    [Fact]
    public void PhoneKeysActAsTheRemote()
    {
        using (Lobby lobby = new Lobby())
        {
            // Only a Dn event moves the steps, and KeyBack acts as the back key.
            lobby.Run("android RecvMsg 1\\t2\\t0\\tKeyRight\\tDn", "wait 1");
            Assert.Contains("Title \"Your phone is the remote\"", lobby.host.Dump());
            // A key that only went up is not a press.
            lobby.Run("android RecvMsg 1\\t2\\t0\\tKeyRight\\tUp", "wait 1");
            Assert.Contains("Title \"Your phone is the remote\"", lobby.host.Dump());
            lobby.Run("android RecvMsg 1\\t2\\t0\\tKeyBack\\tDn", "wait 1");
            Assert.Contains("Title \"Welcome\"", lobby.host.Dump());
        }
    }

    [Fact]
    public void KeyboardKeysOutsideTheControlKeysAdvance()
    {
        using (Lobby lobby = new Lobby())
        {
            // Menu is a control key, so it leaves the step unchanged. A and KeypadEnter each
            // advance one step.
            lobby.Run("key Menu", "wait 1");
            Assert.Contains("Title \"Welcome\"", lobby.host.Dump());
            lobby.Run("key A", "wait 1");
            Assert.Contains("Title \"Your phone is the remote\"", lobby.host.Dump());
            lobby.Run("key KeypadEnter", "wait 1");
            Assert.Contains("Title \"Ready to play\"", lobby.host.Dump());
        }
    }
}
