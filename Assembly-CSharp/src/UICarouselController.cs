using UnityEngine;

/// <summary>
/// The lobby's rotating menu.
/// </summary>
public class UICarouselController : MonoBehaviour
{
}
