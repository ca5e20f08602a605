// The host's entry: `dotnet run --project host [-- SCENE]`, then one command a line (see README.md).
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Host.Launch(args.Length > 0 ? args[0] : null);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Host.Command(line)) return 0;
        }
        Host.Command("quit");
        return 0;
    }
}
