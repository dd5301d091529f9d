/*
 * Draws one row of the stage drop popup and reports clicks to the owning list by stage ID.
 */
using UnityEngine;

public class StageDropTipRenderer : AbstractItemRenderer
{
    public UILabel stageField;
    public UIButton  stageButton;

    int stageID;

    protected override void Awake()
    {
        base.Awake();
        EventDelegate.Add(stageButton.onClick, OnClick);
    }

    protected override void Initialize()
    {
        Invalidate();
    }

    protected override void Redraw()
    {
        StageDropTipItem item = this.data as StageDropTipItem;
        if (item != null)
        {
            // stageID is cached so OnClick can dispatch it later.
            stageID = item.StageID;

            // Uncleared stages show a fixed UI text instead of their name and cannot be clicked.
            if (item.Clear)
            {
                stageButton.isEnabled = true;
                stageField.text = ConstDataUtil.GetStageName(stageID);
            }else
            {
                stageButton.isEnabled = false;
                stageField.text = ConstDataUtil.GetUIText(1206);
            }
        }
    }

    void OnClick()
    {
        if (this.listView != null)
        {
            // Selection is set before dispatch so handlers see the clicked row selected.
            this.listView.SelectedIndex = this.DataIndex;
            this.listView.DispatchItemClick(stageID);
            
        }
    }
}
