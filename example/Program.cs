/*
 * Starts the host on the scene named by the first argument, or Menu by default, then runs console
 * lines until Execute returns false or input ends.
 */
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : "Menu");
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!Host.Execute(line)) return;
        Host.Execute("quit");
    }
}
