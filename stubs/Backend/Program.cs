// Runs the backend stand-in (BackendServer), not the app's real server:
//   dotnet run --project stubs/Backend -- [--port 5080] [--version 8]
// Serves until killed (Ctrl+C).
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        int port = 5080, version = 8;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--port") port = int.Parse(args[++i]);
            else if (args[i] == "--version") version = int.Parse(args[++i]);
        }
        using (BackendServer server = new BackendServer(port, version, Console.Out))
        {
            server.Start();
            Console.WriteLine("backend stand-in on " + server.Url + " (newest version " + version + "); Ctrl+C to stop");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }
}
