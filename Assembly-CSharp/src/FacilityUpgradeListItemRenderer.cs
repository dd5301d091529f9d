/*
 * A list cell for FacilityUpgradeList that draws either a WorkshopItem or a MEDICINAL entry. A
 * WorkshopItem gets its item name, a sort tip and an item icon; a MEDICINAL entry gets its skill
 * name, a skill icon and no level text. The info view is hidden when the data is neither.
 */
using System;
using Galnevia.Common;
using UnityEngine;


/// <summary>
/// 材料Item
/// </summary>
public class FacilityUpgradeListItemRenderer : AbstractSelectorItemRenderer
{
    /// <summary>
    /// 設施不可用時的顏色
    /// </summary>
    public Color disableColor;
    public UILabel NameField;
    public UILabel LevelField;
    public DNMIcon IconLoader;
    public ColorController colorController;                      //這是物件的顏色控管

	/// <summary>
	/// 信息顯示對象
	/// </summary>
	public GameObject InfoView;

    protected override void Redraw()
    {
        WorkshopItem item = data as WorkshopItem;

        if (item != null)
        {
			NGUITools.SetActive(InfoView, true);
            NameField.text = ConstDataUtil.GetItemName(item.itemDataRef.n_ID);
			// SortType from the base class is cast to ItemModule.ItemSortType to choose which tip
			// text is shown.
			LevelField.text = ItemModule.GetSortTip(item.itemDataRef, (ItemModule.ItemSortType)SortType);
            // The icon type is set before UpdateValue so the id is read as an item id rather than
            // a skill id.
            IconLoader.Type = DNMIcon.IconType.ITEM;
            IconLoader.UpdateValue(item.itemDataRef.n_ID);
        }
        MEDICINAL medicinal = data as MEDICINAL;

        if (medicinal != null)
        {
			NGUITools.SetActive(InfoView, true);
            NameField.text = ConstDataUtil.GetSkillName(medicinal.n_SKILL_ID);
			LevelField.text = string.Empty;
            IconLoader.Type = DNMIcon.IconType.SKILL;
            IconLoader.UpdateValue(medicinal.n_SKILL_ID);
        }

        if (item == null && medicinal == null)
        {
			NGUITools.SetActive(InfoView, false);
        }
    }
}
