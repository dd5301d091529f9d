/*
 * Draws one bulletin title in a list and reports clicks to the owning list view, passing the
 * bulletin it last drew.
 */
using UnityEngine;

public class BulletinListItemRenderer : AbstractItemRenderer
{
    public UILabel BulletinField;
    public UIButton BulletinButton;
    BulletinItem bulletinData;

    protected override void Awake()
    {
        base.Awake();
        EventDelegate.Add(this.BulletinButton.onClick, OnClick);
    }

    protected override void Initialize()
    {
        Invalidate(false);
    }

    protected override void Redraw()
    {
        BulletinItem Item = (data as BulletinItem);
        if (Item != null)
        {
            // Cached so that a click can pass the item; it stays null until a BulletinItem is
            // drawn, and data of another type leaves the previous item in place.
            bulletinData = Item;
            BulletinField.text = Item.TitleInfo;
        }
    }

    private void OnClick()
    {
        if (listView != null)
        {
            listView.SelectedIndex = this.DataIndex;
            listView.DispatchItemClick(this.bulletinData);
        }
    }
}
