using UnityEngine;

/// <summary>
/// The tooltip for a kind of data, shown next to its target object; no tooltip view exists here.
/// </summary>
public static class TooltipBase<T>
{
	public static void Show(GameObject target, T data)
	{
	}

	public static void Hide(bool immediately)
	{
	}
}
