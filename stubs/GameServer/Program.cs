// Stand-in for the game's server (not the real server): the command line.
// dotnet run --project stubs/GameServer -- --port 8085 [--real-mode]
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8085;
            bool realMode = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out port))
                {
                    i++;
                }
                else if (args[i] == "--real-mode")
                {
                    realMode = true;
                }
                else
                {
                    Console.Error.WriteLine("Usage: GameServer [--port N] [--real-mode]");
                    return 2;
                }
            }

            var stopped = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stopped.Set();
            };
            using (var server = new StandInServer { TimeFileHoldsKey = realMode })
            {
                server.Start(port);
                Console.WriteLine("Game server stand-in at {0} (time file {1} the real-mode key). Ctrl+C stops it.",
                    server.Url, realMode ? "holds" : "does not hold");
                stopped.WaitOne();
            }
            return 0;
        }
    }
}
