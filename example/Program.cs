// The host: builds the scenes in code as the engine's scene files would hold them, starts at Splash,
// runs the frame loop and reads commands from standard input, one a line.
using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string game = args.Length > 0 ? args[0] : "car";
            World.Echo = true;
            Host.Start(game);
            string line;
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit") break;
                Host.Execute(line);
            }
            World.Quit();
            return 0;
        }
    }
}
