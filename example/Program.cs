using System;

namespace Example
{
    /// <summary>dotnet run --project example -- SCENE, then one command a line on stdin.</summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var player = new Player(args.Length > 0 ? args[0] : "MainMenu");
            string line;
            while (!player.Ended && (line = Console.ReadLine()) != null)
                player.Run(line, Console.Out);
            player.End();
        }
    }
}
