/*
 * Shows a reward as a card or item icon. Show hides the intensity badge each time, so
 * ShowIntensitySprite has to be called after it.
 */
using UnityEngine;

/// <summary>
/// A reward's icon (a card or an item) with its intensity badge.
/// </summary>
public class RewardIcon : MonoBehaviour
{
	public DNMIcon icon;
	public UISprite intensitySprite;

	public void Show(REWARD_ICON_TYPE type, int id, int textureId)
	{
		NGUITools.SetActive(intensitySprite.gameObject, false);
		if (type == REWARD_ICON_TYPE.Card)
		{
			icon.Type = DNMIcon.IconType.CARD;
			// Only cards use textureId; items are drawn from the ID alone.
			icon.UpdateValue(id, textureId);
		}
		else
		{
			icon.Type = DNMIcon.IconType.ITEM;
			icon.UpdateValue(id);
		}
	}

	public void ShowIntensitySprite(REWARD_ICON_TYPE type, int intensity)
	{
		NGUITools.SetActive(intensitySprite.gameObject, true);
		intensitySprite.spriteName = type == REWARD_ICON_TYPE.Card ? ConstDataUtil.GetIntensityIconNameWithBG(intensity) : ConstDataUtil.GetIntensityIconName(intensity);
	}
}
