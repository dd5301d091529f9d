/*
 * A list cell for one FacilityItem that shows its icon, its name from the DEVELOPLAB_NAME table
 * and its level text. It tints itself with disableColor when TerritoryModule reports the facility
 * unavailable. It also subscribes to the bound item's level change event so a level up redraws the
 * cell, and clicking the cell selects its index in the owning list.
 */
using System;
using Galnevia.Common;
using UnityEngine;


/// <summary>
/// 設施Item
/// </summary>
public class FacilityItemRenderer : AbstractItemRenderer
{
    /// <summary>
    /// 設施不可用時的顏色
    /// </summary>
    public Color disableColor;
    public UILabel NameField;
    public UILabel LevelField;
    public DNMIcon IconLoader;
    public GameObject InfoView;

    public ColorController colorController;                      //這是物件的顏色控管

    private FacilityItem item;

    public override object Data
    {
        set
        {
            // The previous item is unhooked before rebinding, so a reused cell is not redrawn by
            // level changes of an item it no longer shows.
            if (item != null)
            {
                item.LevelChangeEvent -= LevelChangeHandler;
            }

            item = value as FacilityItem;

            if (item != null)
            {
                item.LevelChangeEvent += LevelChangeHandler;
            }

            base.Data = item;
        }
    }

    void OnClick()
    {
        if (listView != null)
        {
            listView.SelectedIndex = DataIndex;
        }
    }
   
    protected override void Redraw()
    {
        if (item != null && item.NowLevelData != null)
        {
            try
            {
                NGUITools.SetActive(InfoView, true);
                IconLoader.UpdateValue(item.NowLevelData.n_ID);
                Galnevia.Common.DataRow row = ConstDataUtil.DataReader.GetRow((short)SystemTextRow.DEVELOPLAB_NAME, item.NowLevelData.n_ID);
                NameField.text = row.Field<string>("s_NAME");

                // At max level a fixed label is shown; otherwise the level number is passed into
                // the text template.
                if (!item.IsMaxLevel)
                {
                    LevelField.text = ConstDataUtil.GetUIText(539, item.Level);
                }
                else
                {
                    LevelField.text = ConstDataUtil.GetUIText(540);
                }

                if (colorController != null)
                {
                    if (TerritoryModule.CheckFacilityAvaiable(item))
                    {
                        colorController.ResetColor();  
                    }
                    else
                    {
                        colorController.ChangeColor(disableColor);
                    }

                }
            }
            catch (Exception e)
            {
                // Any failure while filling the cell, such as a missing table row, is logged, and
                // the cell falls back to a hidden info view in its normal colour.
                Debug.LogException(e);
                NGUITools.SetActive(InfoView, false);
                if (colorController != null)
                {
                    colorController.ResetColor();
                }
            }
        }
        else
        {
            // With no item or no level data, the icon is unloaded and the info view hidden,
            // leaving an empty cell.
            IconLoader.UnloadAndStop();
            NGUITools.SetActive(InfoView, false);
        }
    }

    private void LevelChangeHandler(int level)
    {
        Invalidate(false);
    }
}
