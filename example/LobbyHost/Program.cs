// Starts the lobby on the stand-ins and reads one command a line from standard input
// (see README: key, android, touch, click, wait, dump, add, quit). With --lobby the scene's main
// screen is the Lobby with all games instead of the one-game Home.
using System;
using System.IO;
using System.Linq;

public static class Program
{
    public static int Main(string[] args)
    {
        bool lobby = args.Contains("--lobby");
        string[] paths = args.Where(a => a != "--lobby").ToArray();
        string data = paths.Length > 0 ? paths[0] : Path.Combine(Path.GetTempPath(), "lobby-host");
        using LobbyServer.Server server = new LobbyServer.Server();
        LobbyHost host = new LobbyHost(data);
        if (lobby) host.root = PribeLor.SmartTvLobby.Settings.ViewLayer.Lobby;
        host.Start();
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                if (!host.Run(line)) break;
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("bad command: " + line);
            }
        }
        return 0;
    }
}
