/// <summary>
/// Отмечает, что загрузка модели закончилась, и как.
/// </summary>
public static class FileIO
{
    public static bool isLoaded;

    /// <summary>
    /// isLoaded is false both before any load and after a failed one.
    /// </summary>
    public static void Loaded(bool success)
    {
        isLoaded = success;
        GUI_DebugConsole.Print("FBX loaded: " + success);
    }
}
