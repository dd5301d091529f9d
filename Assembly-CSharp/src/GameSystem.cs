using UnityEngine;

/// <summary>
/// Tells views that the application is quitting, so their OnDestroy can skip unsubscribing, and
/// keeps the player's local data (card and item locks...) when the application quits or pauses, as
/// it is otherwise kept only at a server reply or when a list hides.
/// </summary>
public class GameSystem : MonoBehaviour
{
	public static bool isApplicationQuit;

	private void OnApplicationQuit()
	{
		isApplicationQuit = true;
		SaveLocalData();
	}

	private void OnApplicationPause(bool isPause)
	{
		if (isPause)
			SaveLocalData();
	}

	private static void SaveLocalData()
	{
		if (ModuleBase<PlayerDataModule>.Instance.LocalData != null)
		{
			ModuleBase<CardModule>.Instance.CommandSaveCardStatus();
			ModuleBase<ItemModule>.Instance.SaveItemLockData();
			ModuleBase<PlayerDataModule>.Instance.SaveLocalData();
		}
	}
}
