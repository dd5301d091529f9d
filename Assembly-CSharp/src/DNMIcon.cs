using UnityEngine;

/// <summary>
/// An icon of a card, item, mob or skill: its sprite is named after the type and the values shown,
/// e.g. "ITEM_1001" or, for a card, "CARD_&lt;card id&gt;_&lt;texture id&gt;".
/// </summary>
public class DNMIcon : MonoBehaviour
{
	public enum IconType
	{
		CARD,
		ITEM,
		MOB,
		SKILL,
	}

	public IconType Type = IconType.ITEM;

	private UISprite Sprite
	{
		get { return GetComponent<UISprite>() ?? gameObject.AddComponent<UISprite>(); }
	}

	public UIWidget Target
	{
		get { return Sprite; }
	}

	public Color IconColor
	{
		set { Target.color = value; }
	}

	public int width
	{
		set { Target.width = value; }
	}

	public int height
	{
		set { Target.height = value; }
	}

	/// <summary>
	/// Takes a card, or ids (a card's id and texture id); a null card clears the icon.
	/// </summary>
	public void UpdateValue(params object[] values)
	{
		BaseCard card = values.Length > 0 ? values[0] as BaseCard : null;
		if (card != null)
		{
			Type = IconType.CARD;
			values = new object[] { card.CardID, card.TextureID };
		}
		if (values.Length == 0 || values[0] == null)
		{
			UnloadAndStop();
			return;
		}
		Sprite.spriteName = Type + "_" + string.Join("_", values);
	}

	public void UnloadAndStop()
	{
		Sprite.spriteName = string.Empty;
	}

	public void Clean()
	{
		UnloadAndStop();
	}
}
