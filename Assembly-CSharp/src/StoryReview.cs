using UnityEngine;

/// <summary>
/// The replay mark of a branch stage row: SetData shows it for a stage, ResetData hides it.
/// </summary>
public class StoryReview : MonoBehaviour
{
	public void ResetData()
	{
		gameObject.SetActive(false);
	}

	public void SetData(int stageID)
	{
		gameObject.SetActive(stageID > 0);
	}
}
