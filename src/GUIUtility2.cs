using UnityEngine;

/// <summary>
/// Окно сообщения для OnGUI: текст и кнопка OK.
/// </summary>
public static class GUIUtility2
{
    private const float width = 300;
    private const float height = 120;

    /// <summary>
    /// Рисует окно с сообщением; true, когда нажата OK.
    /// </summary>
    public static bool ShowMessageBox(string message)
    {
        // Centres a fixed 300x120 box. On a 1920x1080 screen it starts at (810, 480).
        Rect rect = new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);
        GUI.Box(rect, message);
        // The 80x30 OK button is centred across the box and sits 40 px above its bottom edge.
        return GUI.Button(new Rect(rect.x + (width - 80) / 2, rect.y + height - 40, 80, 30), "OK");
    }
}
