/*
 * Builds and draws the entries of a cheer card picker. Each CheerCardItemOption pairs a candidate
 * card with the main card and works out its cheer stats and bonuses up front. Assigning the option
 * as Data to a CheerCardItemRenderer lets Redraw show either that card or, when the option has no
 * card, a remove entry. Clicks send CheerCardItemClickHandler with the option, and long presses
 * send ShowDetailCardInfo with the card, both up the hierarchy. The static choosedItem is shared
 * by every renderer, so on their next redraw the picked card is marked and the other free entries
 * are dimmed.
 */
using UnityEngine;
using DivinaMProtocol;

/// <summary>
/// 选卡预留空间的选项.
/// </summary>
public class CheerCardItemOption
{
	/// <summary>
	/// 卡片.
	/// </summary>
	public CardItem cardItem;
	/// <summary>
	/// 主卡片.
	/// </summary>
	public CardItem mainCard;
	public int Hp;
	public int Atk;
	public int Def;
	public int HpBonus;
	public int AtkBonus;
	public int DefBonus;

	/// <summary>
	/// The cheer card item option.
	/// </summary>
	public CheerCardItemOption ()
	{
		cardItem = null;
	}

	/// <summary>
	/// The cheer card item option.
	/// </summary>
	/// <param name='card'>
	/// Card.
	/// </param>
	/// <param name='MainCard'>
	/// Main card.
	/// </param>
	public CheerCardItemOption (CardItem card, CardItem MainCard)
	{
		cardItem = card;
		mainCard = MainCard;
		// With either card missing, the stats and bonuses stay at zero, the same as after the
		// parameterless constructor.
		if (cardItem == null || mainCard == null) {
			return;
		}
		// 计算魔法系别
		bool magicField = MainCard.MagicField == cardItem.MagicField;
		// 计算职业
		bool role = MainCard.Role == cardItem.Role;
		
		// Each GetCheer call returns the stat and writes its bonus into the ref field. The two
		// flags say whether the candidate shares the main card's magic field and role.
		Hp = cardItem.GetCheerHP (magicField, role, ref HpBonus);
		Atk = cardItem.GetCheerAtk(magicField, role, ref AtkBonus);
		Def = cardItem.GetCheerDef(magicField, role, ref DefBonus);
	}
}

/// <summary>
/// 选卡时,显示的选项控件.
/// </summary>
public class CheerCardItemRenderer : AbstractSelectorItemRenderer
{
	public DNMIcon cardIcon;
	public UISprite RankSprite;
	public UILabel CostNumLabel;
	public UILabel NameLabel;
	public UISprite ClassSprite;
	public UILabel HpLabel;
	public UILabel AtkLabel;
	public UILabel DefLabel;
	public UISprite BackgroundSprite;
	public UILabel SkillNameLabel;
	public UILabel SkillDetailLabel;
	public UILabel AlreadyCheered;
	public ColorController colorController;
	public UISprite ChoosedSprite;
	public UISprite SkillLockSprite;

	public DNMButton SkillUpButton;
	public DNMButton SkillDownButton;

	public GameObject CheerCardView;
	public GameObject RemoveItemView;
	public GameObject SkillNameView;
	public GameObject SkillDetailView;

	public UISprite SkillNameBgSprite;
	public UISprite SkillDetailBgSprite;

	private CheerCardItemOption cardItemOption;
	/// <summary>
	/// Dims entries that are taken and the backgrounds of locked skills; normalColor is the
	/// background of an unlocked skill.
	/// </summary>
	private Color disableColor = new Color (0.2f, 0.2f, 0.2f);
	private Color normalColor = new Color (0.5f, 0.5f, 0.5f);

	/// <summary>
	/// The choosedItem.
	/// </summary>
	public static CardItem choosedItem = null;

	public override object Data
	{
		set
		{
			// A value of any other type becomes null here, and Redraw then returns without
			// drawing.
			cardItemOption = value as CheerCardItemOption;
			base.Data = cardItemOption;
		}
	}

	protected override void Initialize()
	{
		Invalidate (false);

		// The handlers are added once here. The up button reveals the skill description and the
		// down button brings back the skill name.
		UIEventListener.Get (SkillUpButton.gameObject).onClick += OnSkillUpButton;
		UIEventListener.Get(SkillDownButton.gameObject).onClick += OnSkillDownButton;
	}
	
	protected override void Redraw()
	{
		if(cardItemOption == null)
		{
			return;
		}
		// 没有卡片
		bool IsNullCard = cardItemOption.cardItem == null;

		// 看看卡片渲染器还是移除渲染器醒来.
		NGUITools.SetActive(CheerCardView.gameObject, !IsNullCard);
		NGUITools.SetActive(RemoveItemView.gameObject, IsNullCard);

		// 没有卡片直接返回. 
		if (IsNullCard) 
		{
			return;
		}

		// 刷新头像
		cardIcon.UpdateValue(cardItemOption.cardItem);

		// 更新等级
		switch(cardItemOption.cardItem.Data.n_INTENSITY)
		{
		// An intensity outside 1 to 6 leaves the sprite with the name it already had.
		case 1: RankSprite.spriteName = "U_MAIN011_02_1E"; break;
		case 2: RankSprite.spriteName = "U_MAIN011_02_2D"; break;
		case 3: RankSprite.spriteName = "U_MAIN011_02_3C"; break;
		case 4: RankSprite.spriteName = "U_MAIN011_02_4D"; break;
		case 5: RankSprite.spriteName = "U_MAIN011_02_5A"; break;
		case 6: RankSprite.spriteName = "U_MAIN011_02_6S"; break;
		}

		// COST 费用
		CostNumLabel.text = string.Format("+{0}", cardItemOption.cardItem.Data.n_SUPPORT_COST.ToString());

		// 名字
		NameLabel.text = cardItemOption.cardItem.GetCardName();
		
		// 职业图标
		if (ClassSprite != null)
		{
			ClassSprite.spriteName = ConstDataUtil.GetClassIconName(cardItemOption.cardItem.Role, cardItemOption.cardItem.MagicField);
		}
		
		// 属性底图切换
		switch (cardItemOption.cardItem.MagicField)
		{
		// The cases are single-bit values from 1 to 32; any other value keeps the current
		// background.
		case 1: BackgroundSprite.spriteName = "U_MAIN_058_BG_01"; break;
		case 2: BackgroundSprite.spriteName = "U_MAIN_058_BG_02"; break;
		case 4: BackgroundSprite.spriteName = "U_MAIN_058_BG_03"; break;
		case 8: BackgroundSprite.spriteName = "U_MAIN_058_BG_04"; break;
		case 16: BackgroundSprite.spriteName = "U_MAIN_058_BG_05"; break;
		case 32: BackgroundSprite.spriteName = "U_MAIN_058_BG_06"; break;
		}
		
		// 计算HP, HpBonus
		HpLabel.text = string.Format("{0}({1})", cardItemOption.Hp, cardItemOption.HpBonus);
		// 计算Atk, AtkBonus
		AtkLabel.text = string.Format("{0}({1})", cardItemOption.Atk, cardItemOption.AtkBonus);
		// 计算Def, DefBonus
		DefLabel.text = string.Format("{0}({1})", cardItemOption.Def, cardItemOption.DefBonus);
		
		if(cardItemOption.cardItem.SupportSkillData != null)
		{
			// 看看技能是否可以激活
			bool SkillEnable = cardItemOption.cardItem.CheckCheerSkillCondition();
			// A locked skill shows the lock and both skill backgrounds in disableColor; an
			// unlocked one uses normalColor.
			NGUITools.SetActive(SkillLockSprite.gameObject, !SkillEnable);

			// 技能激活
			SkillNameLabel.text = ConstDataUtil.GetSkillName(cardItemOption.cardItem.SupportSkillData.n_SUPPORT_SKILL);
			SkillDetailLabel.text = ConstDataUtil.GetSkillContent(cardItemOption.cardItem.SupportSkillData.n_SUPPORT_SKILL);
			NGUITools.SetActive(SkillNameView.gameObject, true); NGUITools.SetActive(SkillDetailView.gameObject, false);//默认显示技能名称.

			// 设置全局色.
			if(!SkillEnable)
			{
				SkillNameBgSprite.color = disableColor;
				SkillDetailBgSprite.color = disableColor;
			}
			else
			{
				SkillNameBgSprite.color = normalColor;
				SkillDetailBgSprite.color = normalColor;
			}
		}
		else
		{
			// 默认隐藏技能说明部分
			NGUITools.SetActive(SkillNameView.gameObject, false);
			NGUITools.SetActive(SkillDetailView.gameObject, false);
			// 默认隐藏技能锁标志.
			NGUITools.SetActive(SkillLockSprite.gameObject, false);
		}
		
		// 计算是否已经被选定
		bool isMainCardChoose = (cardItemOption.mainCard.CheerCardUid == cardItemOption.cardItem.UniqueID);
		bool isCheerCardInParty = ModuleBase<PartyModule>.Instance.CheckInParty(cardItemOption.cardItem.UniqueID, PartyType.GuildWar);
		// 看看已经选定没有
		NGUITools.SetActive(AlreadyCheered.gameObject, (isMainCardChoose || isCheerCardInParty));
		if (isMainCardChoose || isCheerCardInParty)
		{
			if (isMainCardChoose)
				AlreadyCheered.text = ConstDataUtil.GetUIText(1234);
			else if (isCheerCardInParty)
				AlreadyCheered.text = ConstDataUtil.GetUIText(734);

			// Taken entries are dimmed whatever choosedItem holds.
			colorController.ChangeColor(disableColor);
		}
		else if (choosedItem != null)// 在选卡面板, 已经选定的卡片的渲染器
		{
			// The comparison is by reference: with card A chosen, A's entry keeps its colour and
			// shows ChoosedSprite, while B's entry is dimmed and unmarked.
			if (choosedItem == cardItemOption.cardItem)
				colorController.ResetColor();
			else 
				colorController.ChangeColor(disableColor);
			NGUITools.SetActive(ChoosedSprite.gameObject, (choosedItem == cardItemOption.cardItem));
		}
		else if (choosedItem == null)
		{
			// With nothing chosen, every free entry is drawn at its normal colour and unmarked.
			colorController.ResetColor();
			NGUITools.SetActive(ChoosedSprite.gameObject, false);
		}
	}

	// Called when the element is clicked
	public override void OnClick()
	{
		// 加个判断, 看看是不是已经选定了.
		bool isMainCardChoose = cardItemOption.cardItem != null && ModuleBase<PartyModule>.Instance.CheckInParty(cardItemOption.cardItem.UniqueID, PartyType.Common); // 判断是否是主卡片.
		// 发送消息出去.
		if (!isMainCardChoose) 
		{
			// A card in the common party sends nothing. The remove entry has no card, so it always
			// sends, with the base class's data as payload.
			SendMessageUpwards("CheerCardItemClickHandler", this.data, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Raises the skill up button event.
	/// 技能按钮
	/// </summary>
	private void OnSkillUpButton(GameObject go)
	{
		// 显示技能描述.
		NGUITools.SetActive (SkillNameView.gameObject, false); // 隐藏技能名称.
		NGUITools.SetActive (SkillDetailView.gameObject, true); // 显示技能描述.
	}
	
	/// <summary>
	/// Raises the skill down button.
	/// </summary>
	private void OnSkillDownButton(GameObject go)
	{
		// 显示技能名称.
		NGUITools.SetActive (SkillNameView.gameObject, true); // 显示技能名称.
		NGUITools.SetActive (SkillDetailView.gameObject, false); // 隐藏技能描述.
	}

	/// <summary>
	/// Raises the long press event.
	/// </summary>
	public void OnLongPress()
	{
		// For the remove entry the card sent is null.
		SendMessageUpwards ("ShowDetailCardInfo", this.cardItemOption.cardItem, SendMessageOptions.DontRequireReceiver);
	}
}
