using UnityEngine;

/// <summary>
/// Shows a number on its label; -1 hides it.
/// </summary>
public class NumberController : MonoBehaviour
{
	public UILabel numberLabel;

	public int Number
	{
		set
		{
			NGUITools.SetActive(numberLabel.gameObject, value >= 0);
			numberLabel.text = value >= 0 ? value.ToString() : string.Empty;
		}
	}
}
