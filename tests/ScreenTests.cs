/*
 * Covers screens and helpers outside the sign-in flow: the static About and customer service
 * screens, system texts and the clock pushed from Android, the PlayerPrefsX array helpers, the
 * third-game entry form, and debug behaviours added by name. Behaviours are attached with the add
 * command and driven by clicks at fixed screen positions, so those coordinates depend on each
 * behaviour's layout.
 */
using PribeLor.SmartTvLobby.Gui;
using PribeLor.SmartTvLobby.Settings;
using UnityEngine;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void MemberAndConnectItemsOpenTheStaticScreens()
    {
        using (Lobby lobby = Lobby.InLobby())
        {
            // A click at 900 80 followed by a touch on Member3 opens About. Return leaves that
            // static screen in place, and only Escape goes back to the Lobby. Right then Return
            // opens customer service.
            lobby.Run("click 900 80", "wait 1", "touch Member3", "wait 2");
            Assert.Equal(ViewLayer.AboutPribelor, lobby.host.core.currentView);
            Assert.Contains("Content \"Smart TV game lobby, version 1.0.0\"", lobby.host.Dump());
            lobby.Run("key Return");
            Assert.Equal(ViewLayer.AboutPribelor, lobby.host.core.currentView);
            lobby.Run("key Escape", "wait 3");
            Assert.Equal(ViewLayer.Lobby, lobby.host.core.currentView);

            lobby.Run("key RightArrow", "wait 1", "key Return", "wait 2");
            Assert.Equal(ViewLayer.CustomerInformation, lobby.host.core.currentView);
            Assert.Contains("Title \"Customer service\"", lobby.host.Dump());
        }
    }

    [Fact]
    public void AndroidAsksForSystemTextsAndSetsTheClock()
    {
        using (Lobby lobby = new Lobby())
        {
            // A time that came before Home was built shows there too.
            lobby.Run("android CurrentTime 21:05");
            lobby.SignIn();
            Assert.Contains("Time \"21:05\"", lobby.host.Dump());
            // A known key logs its text, and an unknown key logs an empty value. A later
            // CurrentTime updates the shown clock in place.
            Assert.Contains("[TV] system text app_name = Game Lobby", lobby.Run("android GetString app_name"));
            Assert.Contains("[TV] system text missing = ", lobby.Run("android GetString missing"));
            lobby.Run("android CurrentTime 21:06");
            Assert.Contains("Time \"21:06\"", lobby.host.Dump());
            Assert.Contains("WindowFocusChange : false", lobby.Run("android WindowFocusChange false"));
        }
    }

    [Fact]
    public void PlayerPrefsXJoinsArraysAndRefusesEmptyOnes()
    {
        using (Lobby lobby = new Lobby())
        {
            // Ints are joined with a bar, so 1 and 22 are stored as 1|22. A string that itself
            // contains a bar still comes back as one element. An empty array returns false and
            // keeps the earlier value, and a missing key reads as an empty array.
            Assert.True(PlayerPrefsX.SetIntArray("n", 1, 22));
            Assert.Equal("1|22", PlayerPrefs.GetString("n"));
            Assert.True(PlayerPrefsX.SetBoolArray("b", true, false));
            Assert.Equal(new[] { true, false }, PlayerPrefsX.GetBoolArray("b"));
            Assert.True(PlayerPrefsX.SetStringArray("s", "a|b", "c"));
            Assert.Equal(new[] { "a|b", "c" }, PlayerPrefsX.GetStringArray("s"));
            Assert.False(PlayerPrefsX.SetIntArray("n"));
            Assert.Equal(new[] { 1, 22 }, PlayerPrefsX.GetIntArray("n"));
            Assert.Empty(PlayerPrefsX.GetStringArray("none"));
        }
    }

    [Fact]
    public void ThirdGameEntriesAreSavedChosenAndCleared()
    {
        using (Lobby lobby = new Lobby())
        {
            // Each entry is typed into the name and id fields and saved with the button at 150
            // 490, which appends it to ThirdGameNameList in order. The clicks at 700 select and
            // show the first entry, the button at 400 490 removes it, and 600 490 deletes the id
            // list key entirely.
            lobby.Run("add ThirdGameTestUI", "click 200 120", "type Star Racer", "click 200 180", "type G001", "click 150 490");
            lobby.Run("click 200 120", "type Quiz Night", "click 200 180", "type G002", "click 150 490");
            Assert.Equal(new[] { "Star Racer", "Quiz Night" }, PlayerPrefsX.GetStringArray("ThirdGameNameList"));

            lobby.Run("click 700 120", "click 700 180");
            Assert.Contains("GUI: Star Racer\t|\tGameID: G001", lobby.host.Dump());
            lobby.Run("click 400 490");
            Assert.Equal(new[] { "G002" }, PlayerPrefsX.GetStringArray("ThirdGameIDeList"));
            lobby.Run("click 600 490");
            Assert.False(PlayerPrefs.HasKey("ThirdGameIDeList"));
        }
    }

    [Fact]
    public void DebugBehavioursRunWhenAdded()
    {
        using (Lobby lobby = new Lobby())
        {
            // Each debug behaviour logs or draws through the GUI: the JSON test reports its nested
            // array, the key logger shows the code and name for Return, the FPS counter draws its
            // value, and the system panel lists the CPU count.
            string log = lobby.Run("add TestJSON", "click Test");
            Assert.Contains("is array : [1,{\"data\":\"value\"}]", log);
            lobby.Run("add ObtainKeyInt", "add ShowFPS", "add SystemInformation", "key Return", "wait 1");
            string screen = lobby.host.Dump();
            Assert.Contains("GUI: 13 Return", screen);
            Assert.Contains("GUI: <b><color=red>F</color><color=green>P</color><color=blue>S</color></b> 20", screen);
            Assert.Contains("GUI: CPU Count : ", screen);

            // TestLobbyPhones feeds a raw tab-separated connect line, and the phone is then
            // reported by its model.
            lobby.Run("add TestLobbyPhones", "click Create", "type 0\t0\t0\tConnect\tName:Ann\tOS:Android\tModel:Pixel", "click +");
            Assert.Contains("GetPhone \"Pixel connected\"", lobby.host.Dump());
            Assert.Contains("Unity InitQRcode", lobby.Run("add TestStartToGame"));

            // The new-year theme repeats its cycle once the intro has played.
            lobby.Run("add NewYearLobby");
            // The intro clip plays first, and after a three-second wait the cycle clip is playing.
            // An unknown name and Welcome both throw ArgumentException when added.
            Animation newYear = GameObject.Find("NewYearLobby(Clone)").GetComponent<Animation>();
            Assert.True(newYear.IsPlaying("NewYearIntro"));
            lobby.Run("wait 3");
            Assert.True(newYear.IsPlaying("NewYearCycle"));
            Assert.Throws<System.ArgumentException>(() => lobby.host.Run("add NoSuchBehaviour"));
            Assert.Throws<System.ArgumentException>(() => lobby.host.Run("add Welcome"));
        }
    }
}
