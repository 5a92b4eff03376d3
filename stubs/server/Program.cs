// Game server stand-in: command line entry (--port N [--world path] [--state path]); runs until killed.
using System;
using System.IO;
using System.Threading;

namespace server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 0;
            string state = null;
            string world = Path.Combine(AppContext.BaseDirectory, "world.json");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--world") world = args[i + 1];
                else if (args[i] == "--state") state = args[i + 1];
            }
            // The news comes out with a new world, not again with a kept one.
            bool fresh = state == null || !File.Exists(state);
            using (var server = new GameServer(world, port, state))
            {
                if (fresh) server.World.PublishNews();
                server.Start();
                Console.WriteLine("server listening on " + server.Url);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
