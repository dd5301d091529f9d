using UnityEngine;

/// <summary>
/// The page index strip of a paged list.
/// </summary>
public class ListSelector : MonoBehaviour
{
}
