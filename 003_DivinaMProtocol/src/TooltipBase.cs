using UnityEngine;

/// <summary>
/// The tooltip for a kind of data: one at a time, shown next to its target object.
/// </summary>
public class TooltipBase<T> : MonoBehaviour
{
	public static GameObject Target { get; private set; }

	public static T Data { get; private set; }

	public static void Show(GameObject target, T data)
	{
		Target = target;
		Data = data;
	}

	public static void Hide(bool immediately)
	{
		Target = null;
		Data = default(T);
	}
}
