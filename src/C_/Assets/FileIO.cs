/// <summary>
/// Отмечает, что загрузка модели закончилась, и как.
/// </summary>
public static class FileIO
{
    public static bool isLoaded;
    public static int countLoaded;

    public static void Loaded(bool success)
    {
        isLoaded = success;
        countLoaded++;
        GUI_DebugConsole.Print("FBX loaded: " + success);
    }
}
