// Stand-in for the app's backend web services (not its code): `Server.exe [--port N] [--data DIR]`
// answers the endpoints the app calls on 127.0.0.1 from its own data files in DIR (by default the
// Data folder beside the program, seeded from stubs/Server/Data) until it is stopped.
using System;
using System.IO;
using System.Threading;

namespace Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = Backend.DefaultPort;
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--data") data = args[++i];
            }
            Backend backend = new Backend(data);
            Console.WriteLine("Server: listening on " + backend.Start(port) + " with data in " + Path.GetFullPath(data));
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
