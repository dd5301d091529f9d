/*
 * Builds the card menu's button list and sends each button press to the page it opens. CreateList
 * walks the CardFuncID values in declaration order and pairs each one with a UI text ID from a
 * parallel array indexed by the enum's integer value. It skips WORLDTREE when the TEAM_LEADER_MOVE
 * variable is 0. Each button's iCommandID carries the enum value back so that OnButtonClick can
 * switch on it, and most entries open the card list page with a different CardPanelOption.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CardFuncListPanel : FuncListPanel<CardFuncListPanel.CardFuncID>
{
	public enum CardFuncID
	{
		FUSION,
		ENVOLE,
		LISTVIEW,
		PARTY,
		GALLERY,
		AGENT,
		WORLDTREE,
		SELL,
	}
	
	public CardFuncListPanel ()
	{
	}
	public override string Title {
		get {
			return ConstDataUtil.GetUIText(583);
		}
	}
	protected override void OnShow(object info)
	{
		base.OnShow(info);

        // Setting the card list's remembered scroll position to 0.0f makes any card list opened
        // from this menu start at the top, not where an earlier visit left it.
        Singleton<UIManager>.Instance.SetPreviousScrollBarPosition(UIName.CardList, 0.0f);
	}
	public override List<ButtonListParam> CreateList()
	{
		List<ButtonListParam> list = new List<ButtonListParam>();
		// This array is indexed by (int)CardFuncID, so it needs one entry per enum member in the
		// same order. For example, GALLERY is 4 and reads 589, while AGENT is 5 and reads 656. An
		// enum member added without a matching entry makes strid[(int)type] throw
		// IndexOutOfRangeException.
		int[] strid = { 584, 585, 586, 587, 589, 656, 588, 50 };
		foreach (CardFuncID type in Enum.GetValues(typeof(CardFuncID)))
		{
            // WORLDTREE is hidden only when the variable is exactly 0. Any other value keeps the
            // button.
            if (type == CardFuncID.WORLDTREE && ConstDataUtil.GetIVariable("TEAM_LEADER_MOVE") == 0)
            {
                continue;
            }
            // iCommandID holds the enum value, so the button's command maps straight back to the
            // CardFuncID that OnButtonClick receives.
            list.Add(new ButtonListParam() { iCommandID = (int)type, buttonText = ConstDataUtil.GetUIText(strid[(int)type]) });
		}
		return list;
	}
	public override void OnButtonClick(CardFuncID type)
	{
        switch (type)
        {
            case CardFuncID.FUSION:
                Singleton<UIManager>.Instance.OpenNextPage(UIName.CardList, new CardPanelOption { Type = CardListType.Fusion });
                break;
            case CardFuncID.ENVOLE:
                Singleton<UIManager>.Instance.OpenNextPage(UIName.CardList, new CardPanelOption { Type = CardListType.Evolve });
                break;
            case CardFuncID.LISTVIEW:
                Singleton<UIManager>.Instance.OpenNextPage(UIName.CardList, new CardPanelOption { ShowLockIcon = true,ShowCheerIcon = true});
                break;
            case CardFuncID.PARTY:
                Singleton<UIManager>.Instance.OpenNextPage(UIName.Party, null);
                break;
            case CardFuncID.WORLDTREE:
                Singleton<UIManager>.Instance.OpenNextPage(UIName.ChangeLeaderSkill, null);
                break;
            case CardFuncID.GALLERY:
                Singleton<UIManager>.Instance.OpenNextPage(UIName.Gallery, true);
                break;
            case CardFuncID.AGENT:
                // Agent mode allows only one selected card and sets isShowAgent so the list can
                // show agent marks.
                CardPanelOption option = new CardPanelOption();
                option.Type = CardListType.Agent;
                option.MaxSelectedNum = 1;
                option.isShowAgent = true;
                Singleton<UIManager>.Instance.OpenNextPage(UIName.CardList, option);
                break;
            case CardFuncID.SELL:
                Singleton<UIManager>.Instance.OpenNextPage(UIName.CardList, new CardPanelOption { Type = CardListType.Sell});
                break;
        }
	}
	protected override void OnReset()
	{
	}
}
