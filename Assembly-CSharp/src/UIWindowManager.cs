using System.Collections.Generic;

/// <summary>
/// The stack of open windows: opening one hides the one below, returning from one shows the one
/// below again with the returned value.
/// </summary>
public static class UIWindowManager
{
    private static readonly List<IWindow> windows = new List<IWindow>();

    internal static void Open(IWindow window, object obj)
    {
        if (windows.Count > 0 && windows[windows.Count - 1] != window)
        {
            windows[windows.Count - 1].Hide();
        }
        windows.Remove(window);
        windows.Add(window);
        window.Show(obj);
    }

    internal static void Return(IWindow window, object obj)
    {
        windows.Remove(window);
        window.Hide();
        if (windows.Count > 0)
        {
            windows[windows.Count - 1].Show(obj);
        }
    }

    internal static void Remove(IWindow window)
    {
        windows.Remove(window);
    }

    public static void ClearWindowStack()
    {
        windows.Clear();
    }
}
