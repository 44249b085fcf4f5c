/*
 * Drives the lobby with scripted remote keys, focus changes and Android-bridge commands, then
 * checks the game-side views: Home's install, play, rent and rating buttons, the game list
 * carousel, the overview's favourites, and games opened or changed from outside. Each test either
 * takes a Lobby that is already started, and often signed in, or builds one with false, sets up
 * files, prefs or activity fields, and then starts it itself. Run and Press return a log of their
 * own commands. Output holds the whole log and host.Dump() the current screen, so assertions read
 * either the fresh log or the visible GUI.
 */
using System.IO;
using System.Linq;
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.Settings;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Looks up Home's view manager on every call, so assertions read the state left by the latest
    /// command.
    /// </summary>
    private static HomeView Home(Lobby lobby) { return lobby.host.core.GetViewManager<HomeView>(ViewLayer.Home); }

    [Fact]
    public void HomeButtonsFollowTheInstallStateAndFocusMoves()
    {
        using (Lobby lobby = new Lobby().SignIn())
        {
            // Signed in with the game not yet installed, Home offers Install and Rent.
            Assert.Contains("GUI: Install", lobby.host.Dump());
            Assert.Contains("GUI: Rent", lobby.host.Dump());
            // Home has no Enter for the favourite button, so its rows leave it out.
            Assert.DoesNotContain("GUI: Add to favorites", lobby.host.Dump());
            // Press triggers the Download button directly, and its log must report the package
            // being downloaded and installed on the TV side.
            string log = lobby.Press(GameButtonType.Download);
            Assert.Contains("[TV] downloaded and installed com.example.starracer", log);

            // Regained focus plus a one-second wait lets Home re-read the install state, which
            // swaps Install for Play.
            lobby.Run("focus true", "wait 1");
            Assert.Contains("GUI: Play", lobby.host.Dump());
            Assert.DoesNotContain("GUI: Install", lobby.host.Dump());
            // viewObj.ButtonType is the focused button. From Start, RightArrow lands on Remove,
            // and two LeftArrow presses end back on Start.
            lobby.Run("key RightArrow");
            Assert.Equal(GameButtonType.Remove, Home(lobby).viewObj.ButtonType);
            lobby.Run("key LeftArrow", "key LeftArrow");
            Assert.Equal(GameButtonType.Start, Home(lobby).viewObj.ButtonType);

            // Remove uninstalls the same package that Download installed above.
            Assert.Contains("[TV] uninstalled com.example.starracer", lobby.Press(GameButtonType.Remove));
        }
    }

    [Fact]
    public void APreloadedGameIsCopiedOverAnOlderLongerFileAndInstalled()
    {
        using (Lobby lobby = new Lobby(false))
        {
            // The preloaded apk lives under host.dataPath/sdcard/apk, and that folder must exist
            // before the file can be written.
            string apk = Path.Combine(lobby.host.dataPath, "sdcard", "apk", "quiznight.apk");
            Directory.CreateDirectory(Path.GetDirectoryName(apk));
            // A file of 100 '#' characters sits where the bundled apk is copied. If the copy only
            // overwrote the start of this longer file, some '#' would survive, and the last
            // assertion rules that out.
            File.WriteAllText(apk, new string('#', 100));
            // Start runs only after the file exists, so the lobby's copy step finds the older file
            // in place.
            lobby.Start();
            // Connect(0) gives the command that connects a phone, and the two-second wait lets the
            // copy and install finish.
            lobby.Run(Lobby.Connect(0), "wait 2");
            Assert.Contains("[TV] installed com.example.quiznight", lobby.Output);
            Assert.DoesNotContain("#", File.ReadAllText(apk));
        }
    }

    [Fact]
    public void HomeOpenedBeforeTheGameListWaitsForIt()
    {
        Lobby lobby = new Lobby(false);
        using (lobby)
        {
            // Right after host.Start the game list is still loading, which is the state this test
            // needs before Home opens.
            lobby.host.Start();
            Assert.True(lobby.host.core.webData.IsWaitGameListLoading);
            lobby.Run(Lobby.Connect(0), "wait 3");
            Assert.True(lobby.host.core.webData.IsWaitShowLoadingDone);
            // Split returns one more piece than there are matches, so Length - 1 counts the "Start
            // view Home" lines. Three pieces mean Home started exactly twice.
            Assert.Equal(2, lobby.Output.Split("Start view Home").Length - 1);
            Assert.Contains("HomeView(Clone)", lobby.host.Dump());
        }
    }

    [Fact]
    public void PlayLaunchesTheGameAndItsEndClearsTheRestart()
    {
        Lobby lobby = new Lobby(false);
        // Marking the package installed before Start makes Home offer the Start button instead of
        // Install.
        lobby.host.activity.installed.Add("com.example.starracer");
        using (lobby)
        {
            lobby.Start();
            lobby.SignIn();
            string log = lobby.Press(GameButtonType.Start);
            Assert.Contains("[TV] launching Star Racer (com.example.starracer) as a trial", log);
            Assert.Contains("[TV] game opened: com.example.starracer", log);
            // While the game runs, the Restart pref is 1 and the lobby gives up control.
            Assert.Equal(1, PlayerPrefs.GetInt("Restart"));
            Assert.False(lobby.host.core.canControl);

            // A GameDisconnect message over the Android bridge, followed by regained focus, ends
            // the session. The Restart key is deleted rather than set to 0, and control comes
            // back.
            lobby.Run("android RecvMsg 0\\tGameDisconnect\\t0", "focus true", "wait 1");
            Assert.False(PlayerPrefs.HasKey("Restart"));
            Assert.True(lobby.host.core.canControl);
        }
    }

    [Fact]
    public void RentingNeedsPointsThenShowsTheBalanceAndTheDeadline()
    {
        using (Lobby lobby = new Lobby().SignIn("bob", "bob456"))
        {
            // Bob starts without enough points, so the first confirmation of the 300-point monthly
            // rent fails with the recharge alert.
            lobby.Press(GameButtonType.MonthlyRent);
            Assert.Contains("Content \"Star Racer\\n300 points / month (about 30 RMB)\"", lobby.host.Dump());
            lobby.Run("key Return", "wait 2");
            Assert.Contains("Content \"Not enough points. Please recharge.\"", lobby.host.Dump());
            // Return closes the alert before the second try.
            lobby.Run("key Return", "wait 1");

            // With 500 points the same rent leaves 500 - 300 = 200, which the dialog shows and
            // dyPoint keeps.
            Lobby.Server.SetPoints("bob", 500);
            lobby.Press(GameButtonType.MonthlyRent);
            lobby.Run("key Return", "wait 2");
            Assert.Contains("Points left: 200", lobby.host.Dump());
            Assert.Equal(200, lobby.host.core.dyPoint);
            // Closing the result refreshes Home, which now offers Renew in place of Rent.
            lobby.Run("key Return", "wait 2");
            Assert.Contains("GUI: Renew", lobby.host.Dump());
            Assert.Contains("GUI: 30", lobby.host.Dump());
        }
    }

    [Fact]
    public void RatingStarsGoUpAndDown()
    {
        Lobby lobby = new Lobby(false);
        // An unknown package matches no game, so Home opens on the "not available" alert, and
        // Return closes it before Rated is pressed.
        lobby.host.activity.gamePackage = "com.example.unknown";
        using (lobby)
        {
            lobby.Start();
            lobby.Run(Lobby.Connect(0), "wait 2");
            Assert.Contains("This game is not available.", lobby.host.Dump());
            lobby.Run("key Return", "wait 1");
            lobby.Press(GameButtonType.Rated);
            Assert.Equal(ViewLayer.Rated, lobby.host.core.currentView);
            PribeLor.SmartTvLobby.AnimEvent.Rated rated = GameObject.Find("Rated(Clone)").GetComponent<PribeLor.SmartTvLobby.AnimEvent.Rated>();
            // Stars start at 3. Three UpArrow presses would make 6 but stop at 5, and one
            // LeftArrow takes it down to 4.
            Assert.Equal(3, rated.rated);
            lobby.Run("key UpArrow", "wait 0.5", "key UpArrow", "wait 0.5", "key UpArrow");
            Assert.Equal(5, rated.rated);
            lobby.Run("key LeftArrow");
            Assert.Equal(4, rated.rated);
            // Return submits the rating and goes back to Home.
            lobby.Run("key Return", "wait 1");
            Assert.Equal(ViewLayer.Home, lobby.host.core.currentView);
        }
    }

    [Fact]
    public void GameListCarouselCountsAndOpensTheFocusedGame()
    {
        using (Lobby lobby = Lobby.InLobby())
        {
            // DownArrow then Return opens the AllGame list, whose carousel starts on Star Racer as
            // 1 of 3.
            lobby.Run("key DownArrow", "wait 1", "key Return", "wait 2");
            string screen = lobby.host.Dump();
            // The name carries a colour rich-text tag, so the whole tagged string is matched.
            Assert.Contains("Name \"<color=#5f5f5fff>Star Racer</color>\"", screen);
            Assert.Contains("Type \"Racing & Flying\"", screen);
            Assert.Contains("GUI: 1 / 3", screen);
            lobby.Run("key RightArrow", "wait 1");
            Assert.Contains("GUI: 2 / 3", lobby.host.Dump());
            // The second item is Quiz Night, and Return opens its overview.
            lobby.Run("key Return", "wait 3");
            Assert.Equal(ViewLayer.GameOverview, lobby.host.core.currentView);
            Assert.Contains("GameName \"Quiz Night\"", lobby.host.Dump());
        }
    }

    [Fact]
    public void TheCarouselStopsAtTheLastLoadedGameWhenTheServerCountsMore()
    {
        using (Lobby lobby = Lobby.InLobby())
        {
            // A visibleCount of 2 is set before the list opens, and total is raised to 150 only
            // after the three games have loaded.
            lobby.host.core.GetViewManager<GameListView>(ViewLayer.GameList).visibleCount = 2;
            lobby.Run("key DownArrow", "wait 1", "key Return", "wait 2");
            lobby.host.core.webData.gamelist[GameListType.AllGame].total = 150;
            // Three RightArrow presses from game 1 would reach 4, but the carousel stops at 3, the
            // last loaded game. The counter still shows the server's 150.
            lobby.Run("key RightArrow", "wait 1", "key RightArrow", "wait 1", "key RightArrow", "wait 1");
            Assert.Contains("GUI: 3 / 150", lobby.host.Dump());
        }
    }

    [Fact]
    public void ExecLaunchesAnInstalledGameFromTheList()
    {
        using (Lobby lobby = Lobby.InLobby())
        {
            // This opens the AllGame list and moves to its second game, Quiz Night.
            lobby.Run("key DownArrow", "wait 1", "key Return", "wait 2", "key RightArrow", "wait 1");
            // Space launches the focused game, here as a trial.
            string log = lobby.Run("key Space", "wait 3");
            Assert.Contains("[TV] launching Quiz Night (com.example.quiznight) as a trial", log);
        }
    }

    [Fact]
    public void FavoritesNeedASignedInAccount()
    {
        using (Lobby lobby = Lobby.InLobby())
        {
            // After DownArrow, three RightArrow presses pick the Favorites list. Without a
            // signed-in account it opens on the sign-in alert.
            lobby.Run("key DownArrow", "wait 1", "key RightArrow", "wait 0.5", "key RightArrow", "wait 0.5", "key RightArrow", "wait 1", "key Return", "wait 2");
            Assert.Equal(GameListType.Favorites, lobby.host.core.GetViewManager<GameListView>(ViewLayer.GameList).type);
            Assert.Contains("Sign in to your account first.", lobby.host.Dump());
        }
    }

    [Fact]
    public void OverviewPinsAndUnpinsAFavorite()
    {
        using (Lobby lobby = Lobby.InLobby())
        {
            // Login(0, ...) gives the command that signs the phone in as alice. Return then opens
            // the overview of the focused game.
            lobby.Run(Lobby.Login(0, "alice", "alice123"), "wait 2", "key Return", "wait 3");
            Assert.Equal(ViewLayer.GameOverview, lobby.host.core.currentView);
            Assert.Contains("Price \"300 points for 1 month(s) (about 30 RMB)\"", lobby.host.Dump());
            // The lobby scene's rows hold only the buttons that the overview handles.
            Assert.DoesNotContain("GUI: Recharge", lobby.host.Dump());
            // The loops below press RightArrow until the wanted button is focused, so no fixed
            // button order is assumed.
            GameOverviewView overview = lobby.host.core.GetViewManager<GameOverviewView>(ViewLayer.GameOverview);
            while (overview.gameoverview.ButtonType != GameButtonType.Pinned) lobby.Run("key RightArrow");
            lobby.Run("key Return", "wait 3");
            Assert.Contains("GUI: Remove favorite", lobby.host.Dump());
            // Pinning adds G001 to the cached Favorites list and flips the button to Remove
            // favorite.
            Assert.True(lobby.host.core.webData.gamelist[GameListType.Favorites].IsGameExist("G001"));
            while (overview.gameoverview.ButtonType != GameButtonType.CancelPinned) lobby.Run("key RightArrow");
            // Unpinning flips the button back to Add to favorites.
            lobby.Run("key Return", "wait 3");
            Assert.Contains("GUI: Add to favorites", lobby.host.Dump());
        }
    }

    [Fact]
    public void AGameOpenedOutsideBecomesHomesGameAndAChangeShowsTheModal()
    {
        using (Lobby lobby = new Lobby().SignIn())
        {
            // An outside launch of Quiz Night makes G002 Home's game without leaving Home.
            lobby.Run("android GameOpenOutside com.example.quiznight", "wait 3");
            Assert.Equal("G002", Home(lobby).gameId);
            Assert.Equal(ViewLayer.Home, lobby.host.core.currentView);

            // A change of game shows the "Changing game..." modal and sends input to it, until it
            // closes within the next two seconds.
            lobby.Run("android ChangeLaunchGame com.example.starracer");
            Assert.Contains("Text \"Changing game...\"", lobby.host.Dump());
            Assert.Equal(ControlTarget.ChangeLaunchGame, lobby.host.core.controlTarget);
            lobby.Run("wait 2");
            Assert.DoesNotContain("Changing game...", lobby.host.Dump());
            Assert.Equal(ControlTarget.CurrentView, lobby.host.core.controlTarget);
        }
    }

    [Fact]
    public void InTheLobbySceneAnOutsideGameOpensItsOverviewAndAChangeLaunchesIt()
    {
        // The setup action runs before start, so Star Racer counts as installed and the later
        // change can launch it.
        using (Lobby lobby = Lobby.InLobby(l => l.host.activity.installed.Add("com.example.starracer")))
        {
            // In the lobby scene the same outside launch opens Quiz Night's overview instead of
            // staying put.
            lobby.Run("android GameOpenOutside com.example.quiznight", "wait 3");
            Assert.Equal(ViewLayer.GameOverview, lobby.host.core.currentView);
            Assert.Contains("GameName \"Quiz Night\"", lobby.host.Dump());

            // Here a change swaps the overview to Star Racer and launches it, with no modal left
            // on screen.
            string log = lobby.Run("android ChangeLaunchGame com.example.starracer", "wait 3");
            Assert.Contains("GameName \"Star Racer\"", lobby.host.Dump());
            Assert.DoesNotContain("Changing game...", lobby.host.Dump());
            Assert.Contains("[TV] launching Star Racer (com.example.starracer)", log);
        }
    }

    [Fact]
    public void NetworkToastsStartAfterTheFirstLoss()
    {
        using (Lobby lobby = new Lobby())
        {
            // The first "connected" report after boot gives no toast, because toasts begin only
            // once a loss has been reported.
            Assert.DoesNotContain("toast: Network", lobby.Run("android NetworkState true"));
            Assert.Contains("[TV] toast: Network disconnected.", lobby.Run("android NetworkState false"));
            string log = lobby.Run("android NetworkState true");
            Assert.Contains("[TV] toast: Network connected.", log);
            // Reconnecting also reloads the images of the current view, Welcome.
            Assert.Contains("ReloadViewImage currentView:Welcome", log);
        }
    }

    [Theory]
    [InlineData("NeedUpdate", "[TV] downloading the lobby update")]
    [InlineData("UpdateCheckFail", "LobbyUpdateExecutor statue : WaitForCheck")]
    public void LobbyChecksForItsOwnUpdate(string answer, string expected)
    {
        Lobby lobby = new Lobby(false);
        // The update answer is set on the activity before Start so that the boot-time check reads
        // it. NeedUpdate starts the lobby's download, while UpdateCheckFail leaves the executor in
        // WaitForCheck.
        lobby.host.activity.lobbyUpdate = answer;
        using (lobby)
        {
            lobby.Start();
            Assert.Contains(expected, lobby.Output);
        }
    }

    [Fact]
    public void ImagesAreKeptOnDiskWithTheirVersion()
    {
        using (Lobby lobby = Lobby.InLobby())
        {
            // The first load marks billboard image 1 as needing an update and records version 1
            // under the key AdBillboardImageVersion1.
            Assert.Contains("[title:NeedUpdate][typeString:AdBillboardImage][id:1][version:1]", lobby.Output);
            Assert.Equal(1, PlayerPrefs.GetInt("AdBillboardImageVersion1"));
            // Leaving the game list with Escape brings the lobby back, and this time image 1 is
            // found on disk.
            string log = lobby.Run("key DownArrow", "wait 1", "key Return", "wait 2", "key Escape", "wait 3");
            Assert.Contains("[title:ImgExist(true)][typeString:AdBillboardImage][id:1]", log);
        }
    }
}
