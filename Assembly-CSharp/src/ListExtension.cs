using System.Collections.Generic;

/// <summary>
/// List helpers used as extension methods.
/// </summary>
public static class ListExtension
{
	/// <summary>Puts the elements in a random order.</summary>
	public static void Shuffle<T>(this IList<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T t = list[i];
			list[i] = list[j];
			list[j] = t;
		}
	}
}
