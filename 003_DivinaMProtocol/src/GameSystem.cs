using UnityEngine;

/// <summary>
/// Tells views that the application is quitting, so their OnDestroy can skip unsubscribing.
/// </summary>
public class GameSystem : MonoBehaviour
{
	public static bool isApplicationQuit;

	private void OnApplicationQuit()
	{
		isApplicationQuit = true;
	}
}
