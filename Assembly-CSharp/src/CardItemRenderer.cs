/*
 * Draws one cell of a selectable card list: picture, selection number, party or agent mark,
 * element and star icons, one value chosen by sort type, and name. When the option asks for them,
 * it also shows lock and cheer controls. Setting Data moves the OnVariablesChanged subscription to
 * the new card so that changes redraw the cell. A DisableReason other than None disables the cell,
 * darkens it with disableColor and shows a matching reason text, and OnClick then ignores taps.
 * Cells marked IsRemoveTarget show removeView instead of card info.
 */
using Galnevia.Common;
using UnityEngine;

public class CardItemRenderer : AbstractSelectorItemRenderer
{
	/// <summary>
	/// None keeps the cell enabled. Every other value disables it in UpdateInfoView and picks the
	/// text shown in reasonField.
	/// </summary>
	public enum Disable_Reason
	{
		None ,
		Cost ,
		Evolution ,
		Party ,
		Agent ,
		Lock ,
		Cheer,
		BeCheer,
	}
	
    private const int TEXT_LEVEL = 95;
    //属性
    public UISprite SpriteActiveSkill;//卡牌职业显示的地方
    public DNMIcon cardIcon;
    public UILabel infoField;
    public UILabel nameField;
    public GameObject infoView;
    public GameObject removeView;
    public ColorController colorController;
    public UISprite mainMark;
    public NumberController selectionNumberController;
	public NumberIcon rankIcon;
	public NumberIcon elementIcon;
    /// <summary>
    /// A dark, half-transparent tint applied through colorController when the cell is disabled or
    /// useBlack is set.
    /// </summary>
    public Color disableColor = new Color(0.25f, 0.25f, 0.25f, 0.5f);
    //对应的卡片数据
    private CardItem cardItem;
    private string textLevel;
	public UILabel reasonField;
	public UISprite newIcon;
	private Disable_Reason disableReason;
    //锁按钮
    public GameObject LockGameObject;
	public UISprite LockSprite;
	public UISprite UnlockSprite;

    public BoxCollider CheerButton;
    public GameObject GroupCheerEnable;
    public GameObject GroupCheerDisable;
    public DNMIcon CheerIcon;
    public override object Data
    {
        set
        {
            // Unsubscribe before switching cards so the old card stops redrawing this cell.
            // Setting the same card again removes and re-adds the handler once, so it is never
            // doubled.
            if(cardItem != null)
            {
                cardItem.OnVariablesChanged -= Invalidate;
            }
            cardItem = value as CardItem;
            base.Data = cardItem;
            if (cardItem != null)
            {
                cardItem.OnVariablesChanged += Invalidate;
            }
        }
    }
    
	public Disable_Reason DisableReason
	{
		get
		{
			return disableReason;
		}
		set
    {
			if(disableReason == value)
      {
        return;
      }
			disableReason = value;
			Invalidate(false);
    }
  }

    protected override void Initialize()
    {
        textLevel = ConstDataUtil.GetUIText(TEXT_LEVEL);
		// LockGameObject and CheerButton are optional. Their click handlers are attached only when
		// they are assigned.
		if(LockGameObject != null)
		{
        UIEventListener.Get(LockGameObject).onClick += OnLockClick;
      }

        if (CheerButton != null)
        {
            NGUITools.SetActive(CheerButton.gameObject, true);
            UIEventListener.Get(CheerButton.gameObject).onClick += OnCheerCardClick;
        }
    }
    protected override void Redraw()
    {
        if (cardItem != null)
        {
            NGUITools.SetActive(infoView, !IsRemoveTarget);
            UpdateInfoView(SelectedIndex);
        }
        else
        {
            // With no card, the icon is unloaded, the info is hidden and the element icon is reset
            // to 0.
            cardIcon.UnloadAndStop();
            NGUITools.SetActive(infoView,false);
            if (elementIcon != null)
            {
                elementIcon.Number = 0;
            }
        }
    }
    private void UpdateInfoView(int selectedIndex)
    {
        if (!IsRemoveTarget)
        { 
            NGUITools.SetActive(removeView, false);
            NGUITools.SetActive(infoView, true);
            cardIcon.UpdateValue(cardItem);
		        // Option must be a CardSelectorOption or null, or this cast throws. A null option
		        // is handled below as "no lock or cheer controls".
		        CardSelectorOption option = (CardSelectorOption)Option;

            // The number shows only for a selected cell (index 0 or more) when select tips are not
            // hidden.
            if ((selectedIndex >= 0) && (!HideSelectTip))
            {

                NGUITools.SetActive(selectionNumberController.gameObject, true);
                if (AllowMultiSelect)
                {
                    // With multi-select the shown number is selectedIndex + 1, so index 0 shows 1;
                    // single select always shows 1.
                    selectionNumberController.Number = selectedIndex + 1;
                }
                else
                {
                    selectionNumberController.Number = 1;
                }
            }
            else
            {
                NGUITools.SetActive(selectionNumberController.gameObject,false);
            }
						UpdateMark(option);
            //计算属性
            int iMagicField = cardItem.Data.n_MAGICAREA;
            // n_MAGICAREA is treated as a single bit. The loop finds which of the six lowest bits
            // it equals: 8 is 1<<3, so addition is 4 and the element icon shows 3. Any other
            // value, such as 0 or several bits, leaves addition at 1, so the icon shows 0.
            int addition = 1;
            for (int i = 0; i < 6; i++)
            {
                int target = (1 << i);
                if (iMagicField == target)
                {
                    addition = i + 1;
                    break;
                }
            }
            if (elementIcon != null)
            { 
                elementIcon.Number = addition - 1;
            }
            //计算星星数量
            rankIcon.Number = cardItem.Data.n_INTENSITY - 1;
            if (SpriteActiveSkill != null)
                SpriteActiveSkill.spriteName = ConstDataUtil.GetClassIconName(cardItem.Role, cardItem.MagicField);
            infoField.text = string.Empty;
            switch((CardSortType)SortType)
            {
                case CardSortType.ATTACK:
                    infoField.text = cardItem.Attack.ToString();
                    break;
                case CardSortType.COST:
                    infoField.text = cardItem.Cost.ToString();
                    break;
                case CardSortType.DEFENCE:
                    infoField.text = cardItem.Defence.ToString();
                    break;
                case CardSortType.HP:
                    infoField.text = cardItem.HealthPoint.ToString();
                    break;
                // Every other sort type, LEVEL included, shows the level text.
                default:
                    infoField.text = StringParseUtil.Parse(textLevel,cardItem.Level);
                    break;
                        
            }
            nameField.text = cardItem.GetCardName();
            // IsEnabled is recomputed on every update, so setting the reason back to None enables
            // the cell again.
            if(disableReason != Disable_Reason.None)
            {
                IsEnabled = false;
            }
            else
            {
                IsEnabled = true;
            }
            // useBlack alone darkens a cell that stays enabled.
            if (useBlack || !IsEnabled)
            {
				colorController.ChangeColor(disableColor);
            }
            else
            {
                colorController.ResetColor();
            }
            
			if(reasonField != null)
			{
				// None has no case here, so its reason text stays empty.
				string des = string.Empty;
				switch(disableReason)
                {
					case Disable_Reason.Cost:
                        des = ConstDataUtil.GetUIText(737);
                        break;
					case Disable_Reason.Agent:
                        des = ConstDataUtil.GetUIText(735);
                        break;
					case Disable_Reason.Party:
                        des = ConstDataUtil.GetUIText(734);
                        break;
					case Disable_Reason.Lock:
                        des = ConstDataUtil.GetUIText(736);
                        break;
					case Disable_Reason.Evolution:
                        des = ConstDataUtil.GetUIText(741);
                        break;
                    case Disable_Reason.Cheer:
                        des = ConstDataUtil.GetUIText(1234); 
                        break;
                    case Disable_Reason.BeCheer:
                        des = ConstDataUtil.GetUIText(1298);
                        break;
				}
				reasonField.text = des;
      }
			if(newIcon != null)
			{
				// The new badge follows the card module's new-card state for this card's unique
				// ID.
				newIcon.gameObject.SetActive(ModuleBase<CardModule>.Instance.IsNewGet(cardItem.UniqueID));
      }
            if (option != null)
            {
                if (option.ShowLockIcon)
                {
                    ShowLockIcon(true, true);
                }
                else
                {
                    ShowLockIcon(false, false);
                }
                if(CheerButton != null)
                {
                    NGUITools.SetActive(CheerButton.gameObject, option.ShowCheerIcon);
                }
                //设置显示支援
                if (cardItem.Level < ConstDataUtil.GetIVariable("SUPPORTED_AMOUNT1") ||
                    ModuleBase<CardModule>.Instance.IsCardCheered(cardItem))
                {
                    // Cheer is unavailable when the card is below the SUPPORTED_AMOUNT1 level or
                    // is already cheered. OnCheerCardClick checks the same two conditions before
                    // opening its page.
                    if (GroupCheerDisable != null)
                    {
                        NGUITools.SetActive(GroupCheerDisable, true);
                    }
                    if (GroupCheerEnable != null)
                    {
                        NGUITools.SetActive(GroupCheerEnable, false);
                    }
                }
                else
                {
                    if (GroupCheerDisable != null)
                    {
                        NGUITools.SetActive(GroupCheerDisable, false);
                    }
                    if (GroupCheerEnable != null)
                    {
                        NGUITools.SetActive(GroupCheerEnable, true);
                    }
                    if (CheerIcon != null)
                    {
                        // The cheer icon shows the card found by CheerCardUid, and only when
                        // CardInfo is set.
                        if (cardItem.CardInfo != null)
                        {
                            CheerIcon.UpdateValue(ModuleBase<CardModule>.Instance.FindCardByUID(cardItem.CheerCardUid));
                        }
                    }
                }
            }
            else
            {
                // Without an option, the lock and cheer controls are hidden.
                ShowLockIcon(false, false);
                if(CheerButton != null)
                {
                    NGUITools.SetActive(CheerButton.gameObject,false);
                }
            }
        }
		else
        {
                    // Remove targets swap the info view for removeView and hide the selection
                    // number.
                    NGUITools.SetActive(removeView, true);
                    NGUITools.SetActive(infoView, false);
            NGUITools.SetActive(selectionNumberController.gameObject,false);
            if (elementIcon != null)
            {
                elementIcon.Number = 0;
            }
        }
    }
		
    protected virtual void UpdateMark(CardSelectorOption option)
    {
        // In agent mode, only the player's agent gets a mark and party cards get none. Outside it,
        // main, sub and GVG party cards get the party mark.
        if (option != null && option.isShowAgent)
        {
            if (cardItem.IsPlayerAgent())
            {
                mainMark.enabled = true;
                mainMark.spriteName = "U_SHARE_045";
            }
            else
            {
                mainMark.enabled = false;
            }
            
        }
        else if(cardItem.State == CardState.MAIN_PARTY || cardItem.State == CardState.SUB_PARTY || cardItem.State == CardState.GVG_PARTY)
        {
            mainMark.enabled = true;
            mainMark.spriteName = "U_SHARE_044";
        }
        else
        {
            mainMark.enabled = false;
        }
    }
	
    private void OnLongPress()
    {
        // Only cards with LongPressToShowPlayerInfo react. A parent is told through
        // OnLongPressHandler if it has one, then the detail page opens.
        if(cardItem != null)
        {
            if (cardItem.LongPressToShowPlayerInfo)
            {
                SendMessageUpwards("OnLongPressHandler", cardItem, SendMessageOptions.DontRequireReceiver);
                Singleton<UIManager>.Instance.OpenNextPage(UIName.MyCardDetail, cardItem);
            }
        }
    }

    public override void OnClick()
    {
        // Disabled cells swallow the click before the base selection logic runs.
        if (IsEnabled == false)
        {
            return;
        }
        base.OnClick();
    }

    #region 锁卡片

    public void OnLockClick(GameObject gameObject)
    {
        if (cardItem == null)
        {
            return;
        }
        // DontRequireReceiver keeps this silent when no parent handles LockClickHandler.
        SendMessageUpwards("LockClickHandler", data, SendMessageOptions.DontRequireReceiver);
      }

    void ShowLockIcon(bool show, bool canClick)
    {
        if (LockGameObject == null)
        {
            return;
        }
        NGUITools.SetActive(LockGameObject, show);
        // Sprites are updated only when the lock is shown. CardProtected picks which one of the
        // lock and unlock sprites is visible.
        if (LockGameObject.activeSelf)
        {
            NGUITools.SetActive(LockSprite.gameObject, cardItem.CardProtected);
            NGUITools.SetActive(UnlockSprite.gameObject, !cardItem.CardProtected);
            BoxCollider bg = LockGameObject.GetComponent<BoxCollider>();
            if (bg != null)
            {
                // canClick turns the lock's collider on or off, so the icon can show without
                // taking taps.
                bg.enabled = canClick;
            }
        }
    }

    #endregion

    private void OnCheerCardClick(GameObject go)
    {
        //当级别小于可支援的最低等级
        if (cardItem == null)
        {
            return;
        }
        int lowestLevel = ConstDataUtil.GetIVariable("SUPPORTED_AMOUNT1");
        // If SUPPORTED_AMOUNT1 were 30, a level-29 card would get text 1235 filled with 30, and
        // the page would not open.
        if (cardItem.Level < lowestLevel)
        {
            DNMTools.ShowMessage(ConstDataUtil.GetUIText(1235, lowestLevel));
            return;
        }
        if (ModuleBase<CardModule>.Instance.IsCardCheered(cardItem))
        {
            DNMTools.ShowMessage(ConstDataUtil.GetUIText(1357));
            return;
        }
        Singleton<UIManager>.Instance.OpenNextPage(UIName.SelectCheerCard,cardItem);
    }
}
