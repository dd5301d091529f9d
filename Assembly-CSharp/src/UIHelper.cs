using UnityEngine;

/// <summary>
/// Input state and small helpers of the UI.
/// </summary>
public static class UIHelper
{
    private static UIEventListener globalListener;

    /// <summary>
    /// False while the game blocks clicks on the screen (a request or an effect is running).
    /// </summary>
    public static bool UseClick { get; set; } = true;

    /// <summary>
    /// The listener that is told of every press, wherever it lands.
    /// </summary>
    public static UIEventListener GlobalListener
    {
        get
        {
            if (globalListener == null)
            {
                GameObject go = new GameObject("GlobalListener");
                Object.DontDestroyOnLoad(go);
                globalListener = UIEventListener.Get(go);
                UICamera.genericEventHandler = go;
            }
            return globalListener;
        }
    }

    public static GameObject LastPressed
    {
        get { return UICamera.currentTouch != null ? UICamera.currentTouch.pressed : null; }
    }

    public static Vector3 TouchPosition
    {
        get { return UICamera.currentTouch != null ? (Vector3)UICamera.currentTouch.pos : Vector3.zero; }
    }

    /// <summary>
    /// The screen point in the space of relativeTo (nothing is drawn, so screen and world coincide).
    /// </summary>
    public static Vector3 ScreenToWorld(Vector3 screenPos, Transform relativeTo)
    {
        return relativeTo.InverseTransformPoint(screenPos);
    }

    public static void DestroyChild(GameObject parent)
    {
        Transform t = parent.transform;
        for (int i = t.childCount - 1; i >= 0; i--)
        {
            NGUITools.Destroy(t.GetChild(i).gameObject);
        }
    }
}
