using UnityEngine;

/// <summary>
/// A sprite chosen by number: the sprite named after the number.
/// </summary>
public class NumberIcon : MonoBehaviour
{
	public UISprite sprite;

	public int Number
	{
		set { sprite.spriteName = value.ToString(); }
	}
}
