/*
 * Fills a panel with a CardItem's icon, name, level text, magic area and intensity digits, class
 * icon, HP, attack and defence. Null or non-CardItem info leaves it unchanged.
 */
using UnityEngine;

public class SimpleCardDetailPanelController : UIView
{
	public DNMIcon cardIcon;
	public UILabel cardNameLabel;
	public UILabel cardInfoLabel;
	public NumberIcon cardMagicAreaSprite;
	public UISprite cardClassSprite;
	public NumberIcon cardIntensitySprite;
	public UILabel hpLabel;
	public UILabel attackLabel;
	public UILabel defenceLabel;
	public UIButton closeBtn;
	
	
	protected override void Awake ()
	{
		base.Awake ();
		EventDelegate.Add(closeBtn.onClick, closeBtnClickHandler);
	}
	
	protected override void OnShow (object info)
	{
		if(info == null)
		{
			return;
		}
		CardItem card = info as CardItem;
		if(card == null)
		{
			return;
		}

		cardIcon.UpdateValue(card);
		cardNameLabel.text = card.GetCardName();
		cardInfoLabel.text = ConstDataUtil.GetUIText(95, card.Level);
		int magicArea = card.Data.n_MAGICAREA;
		// Looks for which single bit among the low six equals n_MAGICAREA to get a one-based
		// index. For example, 8 is 1 << 3, which gives index 4 and sprite number 3. A value
		// matching none, such as 0 or 3, keeps the default 1 and shows number 0.
		int magicAreaIndex = 1;
		for(int i = 0; i < 6; i++)
		{
			int magicbit = 1 << i;
			if(magicArea == magicbit)
			{
				magicAreaIndex = i + 1;
				break;
			}
		}

		if(cardMagicAreaSprite != null)
		{
			cardMagicAreaSprite.Number = magicAreaIndex - 1;
		}
		cardClassSprite.spriteName = ConstDataUtil.GetClassIconName(card.Role, card.MagicField);
		cardIntensitySprite.Number = card.Data.n_INTENSITY - 1;
		hpLabel.text = card.HealthPoint.ToString();
		attackLabel.text = card.Attack.ToString();
		defenceLabel.text = card.Defence.ToString();
	}

	void closeBtnClickHandler()
	{
		Singleton<UIManager>.Instance.Close(this);
	}
}
