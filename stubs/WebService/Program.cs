// Stand-in for the maker's web services (help pages and the library cloud web service): starts
// StandInServer on 127.0.0.1 and serves until Enter is pressed or the process is stopped.
// Usage: mono WebService.exe [port] [dataFolder]   (defaults: 8085 and ./webservice-data)
using System;
using System.IO;
using System.Threading;

namespace WebService
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8085;
            string folder = Path.GetFullPath(args.Length > 1 ? args[1] : "webservice-data");
            using (var server = new StandInServer(folder))
            {
                server.Start(port);
                Console.WriteLine("Serving " + folder + " at " + server.BaseAddress);
                Console.WriteLine("  help pages:    " + server.BaseAddress + "/help/<path>");
                Console.WriteLine("  cloud service: " + server.BaseAddress + " (set SBApiUrl to this address)");
                // Without a console (started in the background) the server runs until killed.
                if (Console.In.ReadLine() == null)
                {
                    Thread.Sleep(Timeout.Infinite);
                }
            }
            return 0;
        }
    }
}
