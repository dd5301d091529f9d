using UnityEngine;

/// <summary>
/// Blurs what lies behind its view (nothing is drawn here).
/// </summary>
public class BlurEffect : MonoBehaviour
{
}
