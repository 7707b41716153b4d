// Stand-in for the newsletter delivery service: runs on loopback only and computes each answer
// from its data file and from what the add-in sends.
using System;
using System.IO;
using System.Threading;

namespace AlnedexService
{
    internal static class Program
    {
        /// <summary>Usage: AlnedexService.exe [--port 8765] [--data alnedex-data.json]</summary>
        private static void Main(string[] args)
        {
            int port = 8765;
            string dataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "alnedex-data.json");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--data") dataFile = args[i + 1];
            }

            string prefix = "http://localhost:" + port + "/";
            new DeliveryService(dataFile).Start(prefix);
            Console.WriteLine("listening on " + prefix);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
