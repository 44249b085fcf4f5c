/*
 * Checks the lobby scene: moving between panels by arrow keys, taps, clicks and swipes; filling
 * billboard slots from the server or from configured data; the ad slideshow and its click logging;
 * and which panel or view the lobby reopens on after a game, a crash or a start with options.
 * InLobby returns a lobby that is already on the lobby view and takes an optional setup action and
 * command-line options. Tests that need other start conditions build a Lobby with false and start
 * it themselves.
 */
using System.Linq;
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.Settings;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    /// <summary>
    /// Fetches the lobby's view manager on every call, so its panel and next-view fields reflect
    /// the latest command.
    /// </summary>
    private static LobbyView View(Lobby lobby) { return lobby.host.core.GetViewManager<LobbyView>(ViewLayer.Lobby); }

    [Fact]
    public void ArrowsMoveAcrossThePanelsAndEnterOpensTheFocusedItem()
    {
        using (Lobby lobby = Lobby.InLobby())
        {
            Assert.Equal(ViewLayer.Lobby, lobby.host.core.currentView);
            Assert.Contains("Text0 \"Scan to connect\"", lobby.host.Dump());
            // Four RightArrow presses reach the Member panel, whose next view is Recharge. Escape
            // then returns focus to the Game panel.
            for (int i = 0; i < 4; i++) lobby.Run("key RightArrow", "wait 0.5");
            Assert.Equal(LobbyMenuId.Member, View(lobby).lobbyView);
            Assert.Equal(ViewLayer.Recharge, View(lobby).nextView);
            lobby.Run("key Escape", "wait 1");
            Assert.Equal(LobbyMenuId.Game, View(lobby).lobbyView);

            // DownArrow and Return open the game list, and Escape with a three-second wait brings
            // the lobby view back.
            lobby.Run("key DownArrow", "wait 1", "key Return", "wait 2");
            Assert.Equal(ViewLayer.GameList, lobby.host.core.currentView);
            lobby.Run("key Escape", "wait 3");
            Assert.Equal(ViewLayer.Lobby, lobby.host.core.currentView);
        }
    }

    [Fact]
    public void BillboardSlotsTakeTheServerAds()
    {
        using (Lobby lobby = Lobby.InLobby())
        {
            // With the test server answering, the billboard loads completely: slot 0 recommends a
            // game, slot 1 holds two detail entries and slot 2 jumps to the lobby.
            Assert.Equal(ConnectStatus.Complete, lobby.host.core.webData.adBillboardStatus);
            Assert.Equal(AdBillboardType.RecommendGame, lobby.host.core.webData.adBillboardData[0].type);
            Assert.Equal(2, lobby.host.core.webData.adBillboardData[1].detailList.Count);
            Assert.Equal(ViewLayer.Lobby, lobby.host.core.webData.adBillboardData[2].jumpPage);
            // Game1's material texture has a width, so the image from banner1.png reached the
            // slot.
            Texture slot = GameObject.Find("Game1").GetComponent<MeshRenderer>().material.mainTexture;
            Assert.True(slot.width > 0);
            Assert.Contains("Load image from url : " + Lobby.Server.Url + "/images/banner1.png", lobby.Output);
            Assert.Equal(1, View(lobby).lobbyBillboards.gameNextView[5].id);
        }
    }

    [Fact]
    public void OpenedByItselfTheLobbyStartsOnTheConnectPanelAndFromAGameOnItsOverview()
    {
        using (Lobby lobby = new Lobby(false))
        {
            // Started with --lobby, the lobby is current after three Return presses and sits on
            // its Connect panel.
            lobby.host.Options("--lobby");
            lobby.Start();
            lobby.Run("key Return", "wait 1", "key Return", "wait 1", "key Return", "wait 3");
            Assert.Equal(ViewLayer.Lobby, lobby.host.core.currentView);
            Assert.Equal(LobbyMenuId.Connect, View(lobby).lobbyView);
        }
        // --game with a package name, passed to InLobby without a setup action, opens that game's
        // overview, here G002 for Quiz Night.
        using (Lobby lobby = Lobby.InLobby(null, "--game", "com.example.quiznight"))
        {
            Assert.Equal("G002", lobby.host.core.GetViewManager<GameOverviewView>(ViewLayer.GameOverview).gameId);
        }
    }

    [Fact]
    public void WithoutServerDataTheConfiguredAdsAndBundledGamesAreUsed()
    {
        // OEM 555 gets no server data. The game list falls back to preloaded data with 2 games
        // instead of the server's 3, and the billboard falls back to static configured ads that
        // have no next view.
        using (Lobby lobby = Lobby.InLobby(l => l.host.activity.oem = "555"))
        {
            Assert.Contains("Game List data use preloaded data : AllGame", lobby.Output);
            Assert.Equal(2, lobby.host.core.webData.gamelist[GameListType.AllGame].list.Length);
            Assert.Equal(ConnectStatus.Preloaded, lobby.host.core.webData.adBillboardStatus);
            Assert.Equal(AdBillboardType.StaticRes, lobby.host.core.webData.adBillboardData[1].type);
            Assert.Equal(ViewLayer.None, View(lobby).lobbyBillboards.gameNextView[1].nextView);
        }
    }

    [Fact]
    public void ATappedAdSlotOpensItsOwnAdWhoseFailingImageRaisesTheAlert()
    {
        using (Lobby lobby = Lobby.InLobby())
        {
            // Tapping Game3 opens that slot's own ad, whose image fails to load, so the Ads view
            // shows the alert.
            lobby.Run("touch Game3", "wait 2");
            Assert.Equal(ViewLayer.Ads, lobby.host.core.currentView);
            Assert.Contains("Content \"The ad could not be loaded.\"", lobby.host.Dump());
        }
    }

    [Fact]
    public void AdSlideshowShowsEachImageThenJumps()
    {
        using (Lobby lobby = Lobby.InLobby())
        {
            // RightArrow and Return open the focused billboard's ad as an image slideshow.
            lobby.Run("key RightArrow", "wait 1", "key Return", "wait 2");
            Assert.Equal(ViewLayer.Ads, lobby.host.core.currentView);
            Assert.Contains("AdsImages(Clone)", lobby.host.Dump());
            // The first RightArrow moves to the next image and stays in Ads.
            lobby.Run("key RightArrow", "wait 1");
            Assert.Equal(ViewLayer.Ads, lobby.host.core.currentView);
            // Past the last image the ad jumps: the log shows Activities starting, yet the lobby
            // view is current afterwards.
            lobby.Run("key RightArrow", "wait 2");
            Assert.Contains("Start view Activities", lobby.Output);
            Assert.Equal(ViewLayer.Lobby, lobby.host.core.currentView);

            // After the jump, LeftArrow and Return open the overview of G001.
            lobby.Run("wait 2", "key LeftArrow", "wait 1", "key Return", "wait 3");
            Assert.Equal(ViewLayer.GameOverview, lobby.host.core.currentView);
            Assert.Equal("G001", lobby.host.core.GetViewManager<GameOverviewView>(ViewLayer.GameOverview).gameId);
        }
    }

    [Fact]
    public void AdClicksAreLoggedToTheLogCenter()
    {
        using (Lobby lobby = Lobby.InLobby())
        {
            // Two RightArrow presses reach billboard slot 2, whose ad opens on Return.
            lobby.Run("key RightArrow", "wait 0.5", "key RightArrow", "wait 0.5", "key Return", "wait 2");

            Assert.Equal(ViewLayer.Ads, lobby.host.core.currentView);
            // Exactly one entry reaches the server's log center for this click.
            Assert.Single(Lobby.Server.logCenter);
            // Slot 2 shows slot 1's ad, so its clicks count for slot 1.
            Assert.Contains("\"logtype\":\"ADM_ClickSlot\",\"param\":{\"slot\":1,\"oem\":29}", Lobby.Server.logCenter.Last());
        }
    }

    [Fact]
    public void OnScreenGuiControllerActsAsTheRemote()
    {
        using (Lobby lobby = new Lobby(false))
        {
            // --gui adds an on-screen controller whose buttons, such as Right, are drawn as GUI.
            lobby.host.Options("--lobby", "--gui");
            lobby.Start();
            Assert.Contains("GUI: Right", lobby.host.Dump());
            // A click at screen point 1850, 890 presses one of those buttons and brings up the
            // "Your phone is the remote" dialog.
            lobby.Run("click 1850 890", "wait 1");
            Assert.Contains("Title \"Your phone is the remote\"", lobby.host.Dump());
        }
    }

    [Fact]
    public void TapsOpenLobbyItemsAndMenuButtonsSwitchPanels()
    {
        using (Lobby lobby = Lobby.InLobby())
        {
            // An item of another panel is refused.
            lobby.Run("touch Member2", "wait 1");
            Assert.Equal(ViewLayer.Lobby, lobby.host.core.currentView);
            // The refused tap must neither change the view nor quit the app.
            Assert.False(lobby.host.Quit);

            // A click at 900, 80 hits the menu and selects the Member panel.
            lobby.Run("click 900 80", "wait 1");
            Assert.Equal(LobbyMenuId.Member, View(lobby).lobbyView);

            // A swipe from 700 to 900 switches to the Game panel, and the reverse swipe switches
            // back to Member.
            lobby.Run("swipe 700 900", "wait 1");
            Assert.Equal(LobbyMenuId.Game, View(lobby).lobbyView);
            lobby.Run("swipe 900 700", "wait 1");
            Assert.Equal(LobbyMenuId.Member, View(lobby).lobbyView);

            // Member1 belongs to the panel that now has focus, so the tap opens the purchase
            // record.
            lobby.Run("touch Member1", "wait 2");
            Assert.Equal(ViewLayer.PurchaseRecord, lobby.host.core.currentView);
        }
        using (Lobby lobby = new Lobby())
        {
            // Before the lobby scene, with no phone connected, any touch only raises a toast
            // asking for one.
            string log = lobby.Run("touch Anything", "wait 1");
            Assert.Contains("[TV] toast: Please connect a phone.", log);
        }
    }

    [Fact]
    public void AfterAGameTheLobbyReopensItsOverview()
    {
        // The phone connects after the game list has loaded.
        using (Lobby lobby = Lobby.InLobby(l => l.Prefs("{\"Restart\":1,\"RestartPackagename\":\"com.example.quiznight\"}")))
        {
            // The Restart pref and its package, written before start, make the lobby reopen Quiz
            // Night's overview and record G002 as the played game. The Restart key is then
            // deleted.
            Assert.Equal(ViewLayer.GameOverview, lobby.host.core.currentView);
            Assert.Equal("G002", lobby.host.core.playGameId);
            Assert.False(PlayerPrefs.HasKey("Restart"));
        }
    }

    [Fact]
    public void ALobbyThatCrashedMidRechargeReopensOnTheMemberPanel()
    {
        Lobby lobby = new Lobby(false);
        lobby.host.Options("--lobby");
        // The pref is written before Start so that the lobby reads LobbyCrash at boot.
        lobby.Prefs("{\"LobbyCrash\":1}");
        using (lobby)
        {
            lobby.host.Start();
            // The connect command is extended with a Client LOBBYCRASH:0 entry, and with the crash
            // pref set the lobby reopens on the Member panel.
            lobby.Run(Lobby.Connect(0) + "\\tClient\\tLOBBYCRASH:0", "wait 3");
            Assert.Equal(LobbyMenuId.Member, View(lobby).lobbyView);
        }
    }

    [Fact]
    public void NetworkBackInTheLobbyLoadsTheAds()
    {
        using (Lobby lobby = new Lobby(false))
        {
            lobby.host.Options("--lobby");
            lobby.Start();
            // With the network reported lost before the phone connects, the billboard status stays
            // at None.
            lobby.Run("android NetworkState false", Lobby.Connect(0), "wait 3");
            Assert.Equal(ConnectStatus.None, lobby.host.core.webData.adBillboardStatus);
            // Reporting the network back loads the ads, and Game1 gets a texture.
            lobby.Run("android NetworkState true", "wait 3");
            Assert.Equal(ConnectStatus.Complete, lobby.host.core.webData.adBillboardStatus);
            Assert.NotNull(GameObject.Find("Game1").GetComponent<MeshRenderer>().material.mainTexture);
        }
    }

    [Fact]
    public void RegainedFocusRefreshesTheView()
    {
        using (Lobby lobby = new Lobby())
        {
            string log = lobby.Run("focus true", "wait 1");
            Assert.Contains("QRCode : pair://", log);
        }
    }
}
