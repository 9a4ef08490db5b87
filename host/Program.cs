// Host: the console program that runs the game through GameHost, one typed command a line.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        string save = Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? "save";
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--save") save = args[i + 1];
        }
        var host = new GameHost(save);
        host.Wait(2f);
        Console.Write(host.Screen());
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            string error = host.Do(line);
            if (error != null) Console.WriteLine("! " + error);
            Console.Write(host.Screen());
        }
        return 0;
    }
}
