// Starts the lobby on the stand-ins and reads one command a line from standard input
// (see README: key, android, touch, swipe, click, focus, wait, dump, type, add, quit), after the
// options that LobbyHost.Options takes (--lobby, --gui, --game <package>) and a data folder.
using System;
using System.IO;
using System.Linq;

public static class Program
{
    public static int Main(string[] args)
    {
        int game = Array.IndexOf(args, "--game");
        string[] paths = args.Where((a, i) => !a.StartsWith("--") && (game < 0 || i != game + 1)).ToArray();
        string data = paths.Length > 0 ? paths[0] : Path.Combine(Path.GetTempPath(), "lobby-host");
        using LobbyServer.Server server = new LobbyServer.Server();
        LobbyHost host = new LobbyHost(data);
        host.Options(args);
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
