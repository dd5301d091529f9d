using UnityEngine;

/// <summary>
/// A notification badge: Show turns the mark on with the count (no number for 0), Stop turns it off.
/// </summary>
public class NotifyMark : MonoBehaviour
{
	public UISprite mark;
	public UILabel countLabel;

	public void Show(int count)
	{
		NGUITools.SetActive(mark.gameObject, true);
		countLabel.text = count > 0 ? count.ToString() : string.Empty;
	}

	public void Stop()
	{
		NGUITools.SetActive(mark.gameObject, false);
		countLabel.text = string.Empty;
	}
}
