/*
 * Shows a card's icon, templated name, intensity digit and a fixed description in a panel closed
 * by its button. Nothing is drawn unless the icon reference is set and info is a CardItem.
 */
using UnityEngine;

public class MyFragmentDetailPanelController : UIView
{
	public DNMIcon cardIcon;
	public UILabel cardNameLabel;
	public NumberIcon cardIntensitySprite;
	public UILabel cardDescribeLabel;
	public UIButton closeBtn;
	
	
	protected override void Awake ()
	{
		base.Awake ();
		EventDelegate.Add(closeBtn.onClick, closeBtnClickHandler);
	}
	
	protected override void OnShow (object info)
	{
		if(cardIcon == null)
		{
			return;
		}
		if(info == null)
		{
			return;
		}
		CardItem card = info as CardItem;
		if(card == null)
		{
			return;
		}
		cardIcon.width = 96;
		cardIcon.height= 96;
		cardIcon.UpdateValue(card);
		// The UI text template has its "$V1" placeholder replaced with the card's name.
		cardNameLabel.text = ConstDataUtil.GetUIText(831).Replace("$V1",card.GetCardName());
		// Intensity is one-based while the sprite number is zero-based here, so intensity 3 shows
		// number 2.
		cardIntensitySprite.Number = card.Data.n_INTENSITY -1;
		cardDescribeLabel.text = ConstDataUtil.GetUIText(832);
	}

	void closeBtnClickHandler()
	{
		Singleton<UIManager>.Instance.Close(this);
	}
}
