using UnityEngine;

/// <summary>
/// A sprite chosen by number: spriteNames[Number], or the number itself without such a name.
/// </summary>
public class NumberIcon : MonoBehaviour
{
	public UISprite sprite;
	public string[] spriteNames;

	public int Number
	{
		set { sprite.spriteName = spriteNames != null && value >= 0 && value < spriteNames.Length ? spriteNames[value] : value.ToString(); }
	}
}
