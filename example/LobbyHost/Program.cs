// Starts the lobby on the stand-ins and reads one command a line from standard input
// (see README: key, android, touch, click, wait, dump, add, quit).
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "lobby-host");
        using LobbyServer.Server server = new LobbyServer.Server();
        LobbyHost host = new LobbyHost(data);
        host.Start();
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            if (!host.Run(line)) break;
        }
        return 0;
    }
}
