using System;

/// <summary>
/// dotnet run --project example [-- menu2] [-- touch]: builds the scene and runs typed commands, one a line.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        GameScene.Options options = new GameScene.Options(args);
        // A player runs in its own folder, where FbxConverter.exe stands beside it.
        Environment.CurrentDirectory = AppContext.BaseDirectory;
        Host host = Host.Start(options, Console.Out);
        string line;
        while (!host.Ended && (line = Console.ReadLine()) != null)
        {
            host.Execute(line);
        }
        return 0;
    }
}
