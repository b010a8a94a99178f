// Stand-in for the maker's update server: the command line around UpdateServer.
//   PWUpdateServer.exe <package folder> <port> [<output folder>] [<milliseconds a 64 KiB chunk>]
// serves on http://127.0.0.1:<port>/ until it is ended; the update manager finds it through the
// registry value UpdateManagerServerAddress (see README).
using System;
using System.IO;
using System.Threading;

namespace PWUpdateServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: PWUpdateServer.exe <package folder> <port> [<output folder>] [<chunk delay ms>]");
                return 1;
            }
            string output = args.Length > 2 ? args[2] : Path.Combine(Path.GetTempPath(), "PWUpdateServer");
            UpdateServer server = new UpdateServer(args[0], output, int.Parse(args[1]));
            if (args.Length > 3)
            {
                server.ChunkDelay = int.Parse(args[3]);
            }
            server.Start();
            Console.WriteLine("Serving " + args[0] + " at " + server.CatalogueAddress);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
