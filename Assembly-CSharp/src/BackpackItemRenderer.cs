/*
 * Renders one backpack item cell in a selector list and turns clicks into messages sent up the
 * hierarchy. The Data setter binds the cell to a BackpackItem and hooks Invalidate to its
 * OnVariablesChanged event. Redraw then picks one of three displays: the remove view, the info
 * view, or an empty cell. UpdateInfoView fills the icon, rank, name, stack or sort tip,
 * multi-select number, disable reason, grey tint and lock icon. The disable reason and grey state
 * it stores then gate OnClick. In multi-select mode, clicking a stacked item that is not selected
 * opens CheckPopController, and OnOkClick writes the chosen count back into SellStack.
 */
using UnityEngine;

public class BackpackItemRenderer : AbstractSelectorItemRenderer {

    /// <summary>
    /// 禁用道具的原因
    /// </summary>
    public enum Disable_Reason
    {
        /// <summary>
        /// 无禁用
        /// </summary>
        None = 0,
        /// <summary>
        /// 等级不足
        /// </summary> 
        Level,
        /// <summary>
        /// 职业要求不足
        /// </summary> 
        Role,
        /// <summary>
        /// 已装备
        /// </summary> 
        Equiped,
        /// <summary>
        /// 已锁定
        /// </summary>
        Lock,
    }
    public GameObject infoView;
    public GameObject removeView;
    public UILabel labelItemName;
    public UILabel labelFilteredInfo;
    public DNMIcon itemIcon;
    public UILabel labelStackNum;
    public UISprite spriteRank;
    public UILabel labelEnhanceLv;
    public ColorController colorController;
    public NumberController multiSelectionNumber;
    /// <summary>
    /// Set only through SetDisableReason; any value other than None disables the cell and shows a
    /// reason label.
    /// </summary>
    Disable_Reason reason = Disable_Reason.None;
    public UILabel labelDisableReason;
    public UISprite equipmentTipSprite;
    /// <summary>
    /// Tint used for disabled or useBlack cells: dark grey at half alpha.
    /// </summary>
    public Color disableColor = new Color(0.25f, 0.25f, 0.25f, 0.5f);

    public GameObject stackGroup;
    public UISprite newIcon;

    public GameObject ItemLockGameObject = null;
    public UISprite LockSprite = null;
    public UISprite UnlockSprite = null;

    //是否可以打开多选界面
    private bool canOpenMultipleSelectPanel = true;

    BackpackItem refBackpackItem;

    public override object Data
    {
        set
        {
            base.Data = value;
            // Unhook the previous item first, so an item no longer shown here cannot keep
            // invalidating this cell.
            if(refBackpackItem != null)
            {
                refBackpackItem.OnVariablesChanged -= Invalidate;
            }
            // Data of any other type leaves this null, and Redraw then draws a remove cell or an
            // empty cell.
            refBackpackItem = Data as BackpackItem;
            if(refBackpackItem != null)
            {
                refBackpackItem.OnVariablesChanged += Invalidate;
            }
        }
    }

    protected override void Initialize()
    {
        // ItemLockGameObject must be assigned in the scene; its clicks reach OnLockClick.
        UIEventListener.Get(ItemLockGameObject).onClick += OnLockClick;
    }
    protected override void Redraw()
    {
        if(refBackpackItem != null)
        {
            // A remove target hides the item info even when an item is bound.
            NGUITools.SetActive(removeView, IsRemoveTarget);
            NGUITools.SetActive(infoView, !IsRemoveTarget);
            if(!IsRemoveTarget)
            {
                UpdateInfoView(SelectedIndex);
            }
        }
        else if(IsRemoveTarget)
        {
            NGUITools.SetActive(removeView, true);
            NGUITools.SetActive(infoView, false);
        }
        else
        {
            //道具为空不加载任何图片,清除icon
            itemIcon.UnloadAndStop();
            NGUITools.SetActive(removeView, false);
            NGUITools.SetActive(infoView, false);
        }
    }

    private void UpdateInfoView(int selectedIndex)
    {

        itemIcon.UpdateValue(refBackpackItem.ItemID);
        spriteRank.spriteName = ConstDataUtil.GetIntensityIconNameWithBG(refBackpackItem.Data.n_INTENSITY);
        string name = ConstDataUtil.GetItemName(refBackpackItem.ItemID);
        labelItemName.text = name;
        equipmentTipSprite.gameObject.SetActive(false);
        // Equipment shows a tip that depends on the sort type in place of a stack count; other
        // items show StackNum.
        if(refBackpackItem.IsEquipment())
        {
            labelFilteredInfo.gameObject.SetActive(true);
            labelFilteredInfo.text = ItemModule.GetSortTip(refBackpackItem, (ItemModule.ItemSortType)SortType);
            stackGroup.SetActive(false);
            labelEnhanceLv.text = string.Empty;
        }
        else {
            stackGroup.SetActive(true);
            labelFilteredInfo.gameObject.SetActive(false);
            labelStackNum.text = refBackpackItem.StackNum.ToString();
            labelEnhanceLv.text = string.Empty;
        }
        if(AllowMultiSelect)
        {
            // SelectedIndex is -1 when the cell is not selected, so the badge number is 0 then;
            // index 2 shows 3.
            multiSelectionNumber.Number = selectedIndex + 1;
            
            if(selectedIndex != -1)
            {  
                NGUITools.SetActive(multiSelectionNumber.gameObject, true);
                // For a selected stack, SellStack 0 shows "1"; otherwise, for example, StackNum 10
                // with SellStack 3 shows "10(-3)". Single items keep the plain count.
                if(refBackpackItem.StackNum != 1)
                {
                    if(refBackpackItem.SellStack == 0)
                    {
						labelStackNum.text = "1";
                    }
                    else
                    {
                        labelStackNum.text = string.Format("{0}(-{1})", refBackpackItem.StackNum, refBackpackItem.SellStack);
                    }
                }
            }
            else
            {
                NGUITools.SetActive(multiSelectionNumber.gameObject, false);
            }
        }
        else
        {
            multiSelectionNumber.Number = -1;
        }
        // The reason alone decides IsEnabled, which OnClick checks first.
        if (reason != Disable_Reason.None)
        {
            IsEnabled = false;
        }
        else
        {
            IsEnabled = true;
        }
        NGUITools.SetActive(labelDisableReason.gameObject, reason == Disable_Reason.None ? false : true);
        // Each reason maps to a fixed UI text entry; None hides the label and leaves its text
        // untouched.
        if (reason == Disable_Reason.Role)
        {
            labelDisableReason.text = ConstDataUtil.GetUIText(733);
        } else if (reason == Disable_Reason.Level)
        {
            labelDisableReason.text = ConstDataUtil.GetUIText(732);
        }
        else if (reason == Disable_Reason.Equiped)
        {
            labelDisableReason.text = ConstDataUtil.GetUIText(760);
        }
        else if (reason == Disable_Reason.Lock)
        {
            labelDisableReason.text = ConstDataUtil.GetUIText(736);
        }
        // useBlack greys the cell even when it is enabled, and either case blocks the quantity
        // popup.
        if (useBlack || !IsEnabled)
        {
            colorController.ChangeColor(disableColor);
            canOpenMultipleSelectPanel = false;
        }
        else
        {
            colorController.ResetColor();
            canOpenMultipleSelectPanel = true;
        }
        newIcon.gameObject.SetActive(ModuleBase<ItemModule>.Instance.IsNewGet(refBackpackItem.UniqueID));

        //处理option 里特殊显示锁icon的情况
        if (Option is ItemSelectorOption)
        {
            ItemSelectorOption newOption = (ItemSelectorOption)Option;
            // With an ItemSelectorOption the icon follows IsShowLockIcon and its collider stays
            // clickable.
            if(newOption.IsShowLockIcon)
            {
                ShowLockIcon(true, true);
            }
            else
            {
                ShowLockIcon(false, true);
            }
        }
        else //对应的物品栏，写死显示，不给点击交互，只看道具是否锁定
        {
            if (refBackpackItem.IsLock)
            {
                ShowLockIcon(true, false);
            }
            else
            {
                ShowLockIcon(false, false);
            }
        }
        
    }
    public override void OnClick()
    {
        // Disabled cells ignore clicks entirely, in both multi-select and single-select mode.
        if(!IsEnabled)
        {
            return;
        }

        if(AllowMultiSelect)
        {
            //如果全部堆叠数量为1个了，但还是一次性卖出
            if (refBackpackItem.StackNum == 1)
            {
                // SellStack is set from SelectedIndex as it stands after the base click: 0 when it
                // is not -1, 1 when it is.
                base.OnClick();
                refBackpackItem.SellStack = (short)(SelectedIndex != -1? 0: 1);  
            }
            else if (SelectedIndex != -1)
            {
                // Clicking an already selected stack clears its sell count before the base click
                // handles it.
                refBackpackItem.SellStack = 0;
                base.OnClick();
            }
            else if (canOpenMultipleSelectPanel)
            {
                // Items with n_TYPE 2048 use the guild pet cost and FeedPet text while pet feeding
                // is entered. Other items use StrengthenAttrGold with Enhance text when that gold
                // is positive.
                if(refBackpackItem.Data.n_TYPE == 2048)
                {
                    string name = ConstDataUtil.GetItemName(refBackpackItem.ItemID);
                    // Max is the whole stack, so the popup count runs from 1 to StackNum; the
                    // chosen count comes back through OnOkClick.
                    Singleton<UIManager>.Instance.Popup(UIName.CheckPopController, new CheckPopupParam<BaseItem>
                    {
                        Data = refBackpackItem,
                        OnOKButtonClick = OnOkClick,
                        Name = name,
                        Price = ModuleBase<GuildPetModule>.Instance.isEnterGuildPetFeed? ModuleBase<GuildPetModule>.Instance.enhancePetCost : refBackpackItem.Price,
                        Max = refBackpackItem.StackNum,
                        Type = ModuleBase<GuildPetModule>.Instance.isEnterGuildPetFeed? MsgType.FeedPet: MsgType.Normal
                    });
                }
                else
                {
                    string name = ConstDataUtil.GetItemName(refBackpackItem.ItemID);
                    Singleton<UIManager>.Instance.Popup(UIName.CheckPopController, new CheckPopupParam<BaseItem>
                    {
                        Data = refBackpackItem,
                        OnOKButtonClick = OnOkClick,
                        Name = name,
                        Price = StrengthenAttrGold > 0 ? StrengthenAttrGold : refBackpackItem.Price,
                        Max = refBackpackItem.StackNum,
                        Type = StrengthenAttrGold > 0 ? MsgType.Enhance : MsgType.Normal
                    });
                }
            }
            // Sent on every multi-select click that passes the IsEnabled check, including the
            // click that only opens the popup. OnOkClick sends it again once the count is picked.
            SendMessageUpwards("MultiSelectClickHandler",data);	
            return;
        }
        if(IsEnabled)
        {
            // Without SendMessageOptions, Unity reports an error if no ancestor has
            // ItemClickHandler.
            SendMessageUpwards("ItemClickHandler",data);	
        }
    }

    public void OnLockClick(GameObject gameObject)
    {
        // DontRequireReceiver lets the lock click go unhandled without an error.
        SendMessageUpwards("LockClickHandler", refBackpackItem, SendMessageOptions.DontRequireReceiver);	
    }

    public void OnOkClick(GameObject go)
    {
        // The count must be read before the popup is closed below. If the popup cannot be found,
        // SellStack and the selection stay unchanged, but the popup close and the message still
        // happen.
        CheckPopController instance = Singleton<UIManager>.Instance.FindUI(UIName.CheckPopController) as CheckPopController;
        if (instance != null)
        {
            short num = (short)instance.GetSelectNum();
            refBackpackItem.SellStack = num;
            base.OnClick();
        }
        
        Singleton<UIManager>.Instance.Close(UIName.CheckPopController);
        SendMessageUpwards("MultiSelectClickHandler",data);	
    }

    public void SetDisableReason(Disable_Reason Reason)
    {
        reason = Reason;
        // Requires a bound item, since UpdateInfoView reads refBackpackItem directly.
        UpdateInfoView(SelectedIndex);
    }

    public void OnLongPress()
    {
        SendMessageUpwards("OnItemDetailInfoClick",data);
    }

    /// <summary>
    /// 控制显示隐藏道具栏上的锁定icon
    /// </summary>
    /// <param name="show"></param>
    /// <param name="canClick"></param>
    void ShowLockIcon(bool show, bool canClick)
    {
        NGUITools.SetActive(ItemLockGameObject, show);
        // Read back after SetActive, so the sprites and collider are updated only when the icon
        // ends up shown.
        if (ItemLockGameObject.activeSelf)
        {
            // Exactly one of the two sprites is visible, matching IsLock.
            NGUITools.SetActive(LockSprite.gameObject, refBackpackItem.IsLock);
            NGUITools.SetActive(UnlockSprite.gameObject, !refBackpackItem.IsLock);
            BoxCollider bg = ItemLockGameObject.GetComponent<BoxCollider>();
            if (bg)
            {
                // The collider receives the clicks, so disabling it makes the icon display-only.
                bg.enabled = canClick;
            }

        }
    }
}
