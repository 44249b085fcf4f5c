/*
 * Drives a lobby through scripted input lines (phone messages prefixed with android, key presses,
 * clicks and waits) and checks the member features: sign-in from saved prefs, password change and
 * logout pushed from a phone, system dialogs, keep-alive status, switching and signing out
 * accounts, recharge and purchase records. Each test builds its own Lobby in a using block, so it
 * is disposed before the next test starts. The assembly-wide attribute in SigningTests turns off
 * parallel runs, so tests never share PlayerPrefs or static state at the same time. Checks read
 * the log text returned by Run, the Output text, or the Dump of the scene.
 */
using System.Linq;
using PribeLor.SmartTvLobby.Gui;
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.Settings;
using UnityEngine;
using Xunit;

public class MemberTests
{
    /// <summary>
    /// Prefs is called before Start because the automatic sign-in checked below happens during
    /// startup.
    /// </summary>
    private static Lobby WithSavedAccount(string user, string password)
    {
        Lobby lobby = new Lobby(false);
        lobby.Prefs("{\"Username\":\"" + user + "\",\"Password\":\"" + password + "\"}");
        lobby.Start();
        return lobby;
    }

    [Fact]
    public void SavedAccountSignsInAtStartAndItsFailureStaysHidden()
    {
        // The matching password signs in and dyid takes the server's id. A stale password only
        // logs the failure and leaves control with the current view, not with a dialog.
        using (Lobby lobby = WithSavedAccount("alice", "alice123"))
        {
            Assert.Equal("1001", lobby.host.core.dyid);
        }
        using (Lobby lobby = WithSavedAccount("alice", "old"))
        {
            Assert.Contains("AutoSignIn failed", lobby.Output);
            Assert.Equal(ControlTarget.CurrentView, lobby.host.core.controlTarget);
        }
    }

    [Fact]
    public void PhoneChangesPasswordAndLogsOut()
    {
        using (Lobby lobby = new Lobby().SignIn())
        {
            // The phone message is tab-separated, written as \\t in the command string. After
            // CMD:CHANGE_PWD with its u: and p: fields, every entry in accountList must hold the
            // new password.
            lobby.Run("android RecvMsg 1\\t2\\t0\\tMsgNotify\\t0\\t0\\tCMD:CHANGE_PWD\\tu:alice\\tp:new", "wait 1");
            Assert.All(lobby.host.core.accountList.Values, a => Assert.Equal("new", a.password));
            // LOGOUT from phone 0 must unbind device id 0 from every account.
            lobby.Run("android RecvMsg 1\\t2\\t0\\tMsgNotify\\t0\\t0\\tCMD:LOGOUT", "wait 1");
            Assert.DoesNotContain(lobby.host.core.accountList.Values, a => a.deviceId == 0);
        }
    }

    [Fact]
    public void AnErrorShowsTheSystemDialogWhoseButtonQuits()
    {
        using (Lobby lobby = new Lobby().SignIn())
        {
            // An unrecognised CMD opens the system error dialog. Quit stays false until the
            // dialog's left button is clicked.
            string log = lobby.Run("android RecvMsg 1\\t2\\t0\\tMsgNotify\\t0\\t0\\tCMD:UNKNOWN", "wait 1");
            Assert.Contains("[TV] alert dialog: System error | Please contact the operator or restart the TV.", log);
            Assert.False(lobby.host.Quit);
            lobby.Run("android UNITY_ALERTDIALOG_SHOW UNITY_ALERTDIALOG_LEFTCLICK");
            Assert.True(lobby.host.Quit);
        }
    }

    [Fact]
    public void LobbyAliveUpdatesPointsAndAlertsOnKickOrNetworkTrouble()
    {
        using (Lobby lobby = new Lobby().SignIn("bob", "bob456"))
        {
            // Status 1 with a dypoint of 120 puts 120 on screen, and the flag message with value 5
            // clears accountVerified.
            lobby.Run("android LobbyAlive {\"status\":1,\"dypoint\":120,\"rewardpoint\":5}");
            Assert.Contains("Value \"120\"", lobby.host.Dump());
            lobby.Run("android LobbyAliveFlag 5", "wait 1");
            Assert.False(lobby.host.core.accountVerified);

            // The enum is cast to int because the JSON status is numeric. The token-timeout status
            // signs the account out, leaving currentAccount empty, and shows the signed-elsewhere
            // message. OemError shows the network message instead.
            lobby.Run("android LobbyAlive {\"status\":" + (int)ConnectStatus.LobbyTokenTimeout + "}");
            Assert.Contains("Your account was signed in elsewhere.", lobby.host.Dump());
            Assert.Equal(string.Empty, lobby.host.core.currentAccount);
            lobby.Run("android LobbyAlive {\"status\":" + (int)ConnectStatus.OemError + "}");
            Assert.Contains("The network is unstable. Please try again later.", lobby.host.Dump());
        }
    }

    [Fact]
    public void SignOutFromTheAccountsScreen()
    {
        using (Lobby lobby = new Lobby().SignIn())
        {
            // Down then Return moves from the highlighted switch item to the sign-out entry.
            // Confirming returns to Home, clears the current account, deletes the saved Username
            // pref and shows the not-signed-in label.
            lobby.Press(GameButtonType.SwitchAccount);
            Assert.Contains("Item(Clone) \"<color=#ffff>Switch account</color>\"", lobby.host.Dump());
            lobby.Run("key DownArrow", "key Return");
            Assert.Contains("Title \"Sign out of this account?\"", lobby.host.Dump());
            lobby.Run("key Return", "wait 2");

            Assert.Equal(ViewLayer.Home, lobby.host.core.currentView);
            Assert.Equal(string.Empty, lobby.host.core.currentAccount);
            Assert.False(PlayerPrefs.HasKey("Username"));
            Assert.Contains("Account \"Not signed in\"", lobby.host.Dump());
        }
    }

    [Fact]
    public void SwitchingAccountSignsInAsTheChosenOne()
    {
        using (Lobby lobby = new Lobby().SignIn())
        {
            // A second phone signs in another account, so the list holds two entries. After Return
            // and Down, the highlight rests on the second account.
            lobby.Run(Lobby.Connect(1), "wait 2", Lobby.Login(1, "bob", "bob456"), "wait 2");
            lobby.Press(GameButtonType.SwitchAccount);
            lobby.Run("key Return", "key DownArrow");
            Assert.Contains("Item(Clone) \"<color=#ffff>bob</color>\"", lobby.host.Dump());
            lobby.Run("key Return");
            Assert.Contains("Title \"Switch to this account?\"", lobby.host.Dump());
            lobby.Run("key Return", "wait 3");

            Assert.Equal(ViewLayer.Home, lobby.host.core.currentView);
            Assert.Equal("bob", lobby.host.core.currentAccount);
            Assert.Contains("Account \"bob\"", lobby.host.Dump());
        }
    }

    [Fact]
    public void ReloginSignsThePhoneOutOfTheChosenAccount()
    {
        using (Lobby lobby = new Lobby().SignIn())
        {
            lobby.Press(GameButtonType.SwitchAccount);
            // Two Downs and Return reach the entry for the current account. Confirming the relogin
            // logs phone 0 as signed out and unbinds device 0 from every account.
            lobby.Run("key DownArrow", "key DownArrow", "key Return");
            Assert.Contains("Item(Clone) \"<color=#ffff>alice</color>\"", lobby.host.Dump());
            lobby.Run("key Return");
            Assert.Contains("Title \"Sign in again?\"", lobby.host.Dump());
            string log = lobby.Run("key Return", "wait 1");
            Assert.Contains("[TV] phone 0 signed out", log);
            Assert.DoesNotContain(lobby.host.core.accountList.Values, a => a.deviceId == 0);
        }
    }

    [Fact]
    public void RechargeGoesToTheRecordsWhenPaidAndBackWhenNot()
    {
        using (Lobby lobby = new Lobby().SignIn())
        {
            // With the default rechargePaid, the recharge is requested on phone 0 and the view
            // stays Home. Setting it to true makes the same press land on PurchaseRecord.
            string log = lobby.Press(GameButtonType.Recharge);
            Assert.Contains("[TV] recharge on phone 0 for alice", log);
            Assert.Equal(ViewLayer.Home, lobby.host.core.currentView);

            lobby.host.activity.rechargePaid = true;
            lobby.Press(GameButtonType.Recharge);
            Assert.Equal(ViewLayer.PurchaseRecord, lobby.host.core.currentView);
        }
    }

    [Fact]
    public void InTheLobbySceneAGamesRechargeMessageOpensRechargeAndAPaidOneTheRecords()
    {
        using (Lobby lobby = Lobby.InLobby())
        {
            // This key sequence signs in and leaves the member menu selected in the lobby scene. A
            // game's message, made of its package name, a tab and Recharge, then starts a recharge
            // without leaving the Lobby view.
            lobby.Run(Lobby.Login(0, "alice", "alice123"), "wait 2", "key DownArrow", "wait 1", "key Return", "wait 2");
            string log = lobby.Run("android RecvMsg com.example.starracer\\tRecharge", "wait 2");
            Assert.Contains("[TV] recharge on phone 0 for alice", log);
            Assert.Equal(ViewLayer.Lobby, lobby.host.core.currentView);
            Assert.Equal(LobbyMenuId.Member, lobby.host.core.GetViewManager<LobbyView>(ViewLayer.Lobby).lobbyView);

            lobby.host.activity.rechargePaid = true;
            lobby.Run("key Return", "wait 2");
            Assert.Equal(ViewLayer.PurchaseRecord, lobby.host.core.currentView);
        }
    }

    [Fact]
    public void AClickOnAHomeButtonPressesIt()
    {
        using (Lobby lobby = new Lobby().SignIn())
        {
            // The button is found by component type, not by name. Its rect centre is multiplied by
            // the manager's scale to get the click point; for example, a centre of (100, 50) with
            // scale (2, 2) clicks at 200 100.
            GameOverviewButton button = UnityPlayer.Scene().Select(t => t.gameObject.GetComponent<GameOverviewButton>())
                .First(b => b != null && b.type == GameButtonType.RechargeRecord);
            Vector2 scale = button.manager.scale;
            lobby.Run("click " + button.position.center.x * scale.x + " " + button.position.center.y * scale.y, "wait 2");
            Assert.Equal(ViewLayer.PurchaseRecord, lobby.host.core.currentView);
        }
    }

    [Fact]
    public void PhoneLeavingMidRechargeEndsIt()
    {
        using (Lobby lobby = new Lobby().SignIn())
        {
            // A null rechargePaid keeps the Recharge view open with LobbyCrash set to 1, and
            // Escape does not leave it. Only the phone's Disconnect ends the recharge: the view
            // returns Home and the LobbyCrash key is deleted.
            lobby.host.activity.rechargePaid = null;
            lobby.Press(GameButtonType.Recharge);
            Assert.Equal(ViewLayer.Recharge, lobby.host.core.currentView);
            Assert.Equal(1, PlayerPrefs.GetInt("LobbyCrash"));
            lobby.Run("key Escape");
            Assert.Equal(ViewLayer.Recharge, lobby.host.core.currentView);

            lobby.Run("android RecvMsg 1\\t2\\t0\\tDisconnect", "wait 1");
            Assert.Equal(ViewLayer.Home, lobby.host.core.currentView);
            Assert.False(PlayerPrefs.HasKey("LobbyCrash"));
        }
    }

    [Fact]
    public void PurchaseRecordsAreGroupedByDay()
    {
        using (Lobby lobby = new Lobby().SignIn())
        {
            // Records from the same day sit under one date item. Down moves to the next group, so
            // 200 points appears and the earlier day's 50 points disappears. An account with no
            // records shows the NoData text.
            lobby.Press(GameButtonType.RechargeRecord);
            string screen = lobby.host.Dump();
            Assert.Contains("Item(Clone) \"<color=#ffff>2026-01-01</color>\"", screen);
            Assert.Contains("Content(Clone) \"100 points\"", screen);
            Assert.Contains("Content(Clone) \"50 points\"", screen);
            lobby.Run("key DownArrow");
            Assert.Contains("Content(Clone) \"200 points\"", lobby.host.Dump());
            Assert.DoesNotContain("50 points", lobby.host.Dump());
        }
        using (Lobby lobby = new Lobby().SignIn("bob", "bob456"))
        {
            lobby.Press(GameButtonType.RechargeRecord);
            Assert.Contains("NoData \"No records yet.\"", lobby.host.Dump());
        }
    }

    [Fact]
    public void AlertDialogsStackAndBackDoesNotCloseThem()
    {
        using (Lobby lobby = new Lobby().SignIn())
        {
            // Dialogs stack with the latest on top. Escape leaves it open, any touch closes the
            // top one, Return closes the last one, and control then goes back to the current view.
            lobby.Run("android CallDialogFromJar First", "android CallDialogFromJar Second");
            Assert.Contains("Content \"Second\"", lobby.host.Dump());
            lobby.Run("key Escape");
            Assert.Contains("Content \"Second\"", lobby.host.Dump());
            lobby.Run("touch Anything");
            Assert.Contains("Content \"First\"", lobby.host.Dump());
            lobby.Run("key Return");
            Assert.DoesNotContain("Dialog(Clone)", lobby.host.Dump());
            Assert.Equal(ControlTarget.CurrentView, lobby.host.core.controlTarget);
        }
    }

    [Fact]
    public void BackOnHomeReleasesTheLobbyAndQuits()
    {
        using (Lobby lobby = new Lobby().SignIn())
        {
            // Escape on Home does not navigate anywhere; it releases the lobby and quits.
            string log = lobby.Run("key Escape");
            Assert.Contains("[TV] lobby released", log);
            Assert.True(lobby.host.Quit);
        }
    }
}
