// The host: plays Unity's part for the game. It starts the replacement web servers (unless GAME_WEB names
// others), loads the first scene, "Loading", then reads typed commands from standard input or from the
// file named on the command line, one a line:
//   wait S | screen | call [OBJECT] Component.Member [args] (reads a value; runs no void method)
//   click OBJECT | type OBJECT text | tap | hold | release | pause | resume | quit
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        WebServer server = null;
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_WEB")))
        {
            server = new WebServer();
            Environment.SetEnvironmentVariable("GAME_WEB", server.Origin);
        }
        var host = new GameHost();
        host.Start();
        var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while (!host.Quit && (line = input.ReadLine()) != null)
        {
            try { host.Execute(line); }
            catch (Exception e) { Console.WriteLine("Exception: " + e); }
        }
        server?.Dispose();
        return 0;
    }
}
