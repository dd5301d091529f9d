using UnityEngine;

/// <summary>
/// The holder of a window's show and hide tweens (IWindow.WindowAnimation); no window here has one.
/// </summary>
public class TweenerPool : MonoBehaviour
{
}
