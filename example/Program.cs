using System;

/// <summary>
/// dotnet run --project example [-- menu2] [-- touch]: builds the scene and runs typed commands, one a line.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Host host = Host.Start(new GameScene.Options(args), Console.Out);
        string line;
        while (!host.Ended && (line = Console.ReadLine()) != null)
        {
            host.Execute(line);
        }
        return 0;
    }
}
