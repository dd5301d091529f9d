using UnityEngine;

/// <summary>
/// The animated arrow that points at something to tap.
/// </summary>
public class MotionCursor : MonoBehaviour
{
}
