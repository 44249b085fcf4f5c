using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>The lobby started as a user starts it: the server stand-in, then the host, with the
/// lobby's output captured.</summary>
public class Lobby : IDisposable
{
    private static LobbyServer.Server server;
    private readonly StringWriter output = new StringWriter();
    private readonly TextWriter console = Console.Out;
    public readonly LobbyHost host;

    public static LobbyServer.Server Server { get { return server ?? (server = new LobbyServer.Server()); } }

    /// <summary>The lobby scene, started with --lobby and <paramref name="options"/> after the
    /// <paramref name="setup"/>: a phone connects, and the Lobby with all games opens.</summary>
    public static Lobby InLobby(Action<Lobby> setup = null, params string[] options)
    {
        Lobby lobby = new Lobby(false);
        lobby.host.Options(options.Append("--lobby").ToArray());
        if (setup != null) setup(lobby);
        lobby.Start();
        lobby.Run(Connect(0), "wait 3");
        return lobby;
    }

    public Lobby(bool start = true)
    {
        Server.ToString();
        Console.SetOut(output);
        host = new LobbyHost(Path.Combine(Path.GetTempPath(), "lobby-test-" + Guid.NewGuid().ToString("N")));
        if (start) Start();
    }

    public void Start()
    {
        host.Start();
        host.Wait(3);
    }

    public string Output { get { return output.ToString(); } }

    /// <summary>What PlayerPrefs hold when the lobby starts (a JSON object).</summary>
    public void Prefs(string json)
    {
        Directory.CreateDirectory(Path.Combine(host.dataPath, "persistent"));
        File.WriteAllText(Path.Combine(host.dataPath, "persistent", "PlayerPrefs.json"), json);
    }

    /// <summary>The phone message of a phone connecting in slot <paramref name="id"/>.</summary>
    public static string Connect(int id, string os = "Android", string model = "Pixel")
    {
        return "android RecvMsg 1\\t2\\t" + id + "\\tConnect\\tName:Phone" + id + "\\tOS:" + os + "\\tOSVer:14\\tModel:" + model + "\\tClientVer:1\\tProtVer:1";
    }

    /// <summary>A phone in slot 0 connects and signs in; the lobby is then on Home.</summary>
    public Lobby SignIn(string user = "alice", string password = "alice123")
    {
        Run(Connect(0), "wait 2", Login(0, user, password), "wait 2");
        return this;
    }

    /// <summary>Presses Right until Home's focused button is <paramref name="type"/>, then Enter.</summary>
    public string Press(PribeLor.SmartTvLobby.Settings.GameButtonType type)
    {
        for (int i = 0; i < 10 && host.core.GetViewManager<PribeLor.SmartTvLobby.Manager.HomeView>(PribeLor.SmartTvLobby.Settings.ViewLayer.Home).viewObj.ButtonType != type; i++) Run("key RightArrow");
        return Run("key Return", "wait 2");
    }

    public static string Login(int id, string user, string password)
    {
        return "android RecvMsg 1\\t2\\t" + id + "\\tMsgNotify\\t0\\t0\\tCMD:LOGIN\\tu:" + user + "\\tp:" + password;
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Run(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string c in commands) host.Run(c);
        return output.ToString().Substring(from);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(host.dataPath, true);
        // The next test gets the server's data as it was at the start.
        server.Dispose();
        server = null;
    }
}
