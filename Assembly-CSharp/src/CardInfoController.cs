/*
 * Shows details for the current card: leader skill, active skill and properties, plus a skill
 * tooltip and a confirm button. OnSelectionChanged makes the last card of the selection current,
 * and Redraw passes that card's skills and properties to the child controllers. The
 * OnCardIconClick event opens a tooltip filled from a const data row, and a global press listener
 * closes it on the next press anywhere. The confirm button either opens the card detail page or,
 * when UseSelect is true, sends the whole selection upward through "Return".
 */
using UnityEngine;
using System.Collections.Generic;
using Galnevia.Common;
public class CardInfoController : UIComponent
{
    public const string ON_CARD_ICON_CLICK = "OnCardIconClick";
    public UISimpleList SkillListView;
    public GameObject SkillGroup;
    public CardSkillController LeaderSkillView;
    public CardSkillController ActiveSkillView;
    public CardPropertiesController CardPropertiesView;
    public GameObject ContextView;
    public GameObject TipView;
    public UILabel TipField;
    public DNMText TipNameField;
    public UIButton ConfirmBtn;
    public UILabel ConfirmField;
    public UILabel HintField;
    /// <summary>
    /// When true, confirming hands the selection back to a parent instead of opening the detail
    /// page.
    /// </summary>
    private bool useSelect;
    /// <summary>
    /// Tracks whether the tooltip is open, so the global press handler is added once and removed
    /// once.
    /// </summary>
    private bool isOpenHelpTip;
    private CardItem currentCardItem;
    private List<CardItem> selectionList;
    public bool UseSelect
    {
        get
        {
            return useSelect;
        }
        set
        {
            useSelect = value;
        }
    }
    public CardItem CurrentCardItem
    {
        get
        {
            return currentCardItem;
        }
        set
        {
            if(currentCardItem == value)
            {
                return;
            }
            currentCardItem = value;
            Invalidate(false);
        }
    }
    /// <summary>
    /// Closing on disable removes the global press handler, so it does not outlive this view.
    /// </summary>
    void OnDisable()
    {
        CloseHelpTip();
    }
    void OnSelectionChanged(List<CardItem> selectionList)
    {
        // The list is kept for ConfirmBtnClickHandler, which sends it upward when useSelect is
        // true.
        this.selectionList = selectionList;
        if (selectionList != null && selectionList.Count > 0)
        {
            // The last element becomes current. For example, a selection [A, B, C] shows C's
            // details.
            CurrentCardItem = selectionList[selectionList.Count - 1];
        }
        else
        {
            CurrentCardItem = null;
        }
    }
    private void CloseHelpTip()
    {
        if(!isOpenHelpTip)
        {
            return;
        }
        UIHelper.GlobalListener.onPress -= GlobalPressHandler;
        NGUITools.SetActive(TipView, false);
        isOpenHelpTip = false;
    }
    private void ShowSkillTip(string title,int level,string message)
    {
        // While a tip is open, a new one cannot replace it and the handler cannot be added twice.
        if (isOpenHelpTip)
        {
            return;
        }
        isOpenHelpTip = true;
        NGUITools.SetActive(TipView, true);
        TipNameField.UpdateText(title, level);
        TipField.text = message;
        UIHelper.GlobalListener.onPress += GlobalPressHandler;
    }
    private void GlobalPressHandler(GameObject go, bool isPressed)
    {
        // Only a press-down closes the tip. Releases are ignored.
        if (!isPressed)
        {
            return;
        }
        CloseHelpTip();
    }
    protected override void Initialize()
    {
        SkillListView.IsAutoHide = false;
        AddEventListener(ON_CARD_ICON_CLICK,CardIconClickHandler);
        UIEventListener.Get(ConfirmBtn.gameObject).onClick = ConfirmBtnClickHandler;
        Invalidate(false);
    }

    protected override void Redraw()
    {
        if (currentCardItem != null)
        {
            NGUITools.SetActive(ContextView, true);
            LeaderSkillView.CurrentSkillItem = currentCardItem.LeaderSkill1;
            LeaderSkillView.Invalidate(true);
            ActiveSkillView.CurrentSkillItem = currentCardItem.ActiveSkill;
            ActiveSkillView.Invalidate(true);
            CardPropertiesView.CurrentCardItem = currentCardItem;
            CardPropertiesView.Invalidate(true);
        }
        else
        {
            // Clearing the card also closes any open tooltip, so it cannot describe a card that is
            // no longer shown.
            CloseHelpTip();
            NGUITools.SetActive(ContextView, false);
        }
        // The confirm button is enabled only while a card is current.
        ConfirmBtn.isEnabled = (CurrentCardItem == null) == false;
    }
    protected override void Destroy()
    {
    }

    //当用户点击卡皱子技能图标回调函数
    private void CardIconClickHandler(object data)
    {
        // A click while a tip is open only closes that tip, so opening another one takes a second
        // click.
        if (isOpenHelpTip)
        {
            CloseHelpTip();
            return;
        }
        SkillItem skillItem = data as SkillItem;
        if (skillItem != null)
        {
            // The name and content come from the const data row for 501 and the skill's ID. If no
            // row is found, no tip is shown.
            DataRow skillRow = ConstDataReader.Instance.GetRow(501, skillItem.SkillID);
            if (skillRow != null)
            {
                ShowSkillTip(skillRow.Field<string>("s_NAME"),skillItem.Level, skillRow.Field<string>("s_CONTENT"));
            }
        }

    }
    private void ConfirmBtnClickHandler(GameObject go)
    {
        if (currentCardItem == null)
        {
            return;
        }
        if (!useSelect)
        {//点击的确认按钮事件
            Singleton<UIManager>.Instance.OpenNextPage(UIName.MyCardDetail,currentCardItem);
            return;
        }
		// Sends the list OnSelectionChanged last stored, as an array, to the first parent with a
		// Return method.
		SendMessageUpwards("Return",selectionList.ToArray());
	}
}
