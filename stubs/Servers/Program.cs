// Stand-in for the demo library's servers (Seltalio.Common): runs LocalServer from the command line.
//   dotnet run --project stubs/Servers -- PORT [--settings FILE] [--max-age SECONDS]
//                                      [--fail STATUS] [--retry-after SECONDS]
// then run the game or a demo screen with SELTALIO_SERVER=http://127.0.0.1:PORT. Ctrl+C stops it.
using System;
using System.Threading;

namespace Servers
{
    /// <summary>
    /// Command-line entry of the local server stand-in.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: Servers PORT [--settings FILE] [--max-age SECONDS] [--fail STATUS] [--retry-after SECONDS]");
                return 2;
            }

            LocalServer server = new LocalServer();
            for (int i = 1; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--settings": server.settingsFile = args[i + 1]; break;
                    case "--max-age": server.settingsMaxAge = int.Parse(args[i + 1]); break;
                    case "--fail": server.failStatus = int.Parse(args[i + 1]); break;
                    case "--retry-after": server.retryAfter = args[i + 1]; break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }

            server.Start(port);
            Console.WriteLine("[Server] listening on " + server.baseUrl + "/ (settings: " + (server.settingsFile ?? "none") + ")");

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
            stop.WaitOne();

            server.Stop();
            Console.WriteLine("[Server] stopped after " + server.received.Count + " log posts");
            return 0;
        }
    }
}
