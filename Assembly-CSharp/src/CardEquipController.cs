/*
 * Sub-widget for one equipment entry, holding an icon, a name label and a description label.
 * Assigning a different EquipItem stores it and calls Invalidate, and Initialize does the same, so
 * redrawing goes through Redraw. Redraw clears the icon and both texts when no item is set.
 */
using UnityEngine;

/// <summary>
/// 卡牌的装备子控件
/// </summary>
public class CardEquipController : UIComponent
{
    /// <summary>
    /// 装备图标
    /// </summary>
    public DNMIcon Icon;
    /// <summary>
    /// 装备描述
    /// </summary>
    public UILabel DetailField;
    /// <summary>
    /// 装备名
    /// </summary>
    public UILabel NameField;

    /// <summary>
    /// 所有用到的装备数据
    /// </summary>
    private BackpackItem equipItem;

    public BackpackItem EquipItem
    {
        get
        {
            return this.equipItem;
        }
        set
        {
            // Assigning the same reference again skips the redraw.
            if (this.equipItem == value) return;

            this.equipItem = value;
            Invalidate();
        }
    }

    protected override void Initialize()
    {
        Invalidate();
    }

    protected override void Redraw()
    {
        //有装备
        if (equipItem != null)
        {
        }
        else//没有装备的情况
        {
            Icon.Clean();
            NameField.text = string.Empty;
            DetailField.text = string.Empty;
        }

    }

    protected override void Destroy()
    {
    }


}
