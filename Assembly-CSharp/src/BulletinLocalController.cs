/*
 * Shows the bulletins from BulletinModule as a list plus a detail view. On show the list is bound
 * and the first bulletin, if any, is opened. Clicking an entry fills in the title, banner, time
 * and content, and hides each section whose text or image address is empty. The start position of
 * the detail view is saved in Awake and restored on every selection.
 */
using UnityEngine;
using Galnevia.Common;
using Hotfix_LT.Data;

public class BulletinLocalController : UIViewContainer
{
    public UILabel BulletinName;

    public UIView BulletinView;
    public UITable ViewTable;
    public UIItemList BulletListView;

    public UIImageBanner Banner;
    public UILabel TimeContentTitle;
    public UILabel TimeContent;
    public UILabel InfoContentTitle;
    public UILabel InfoContent;
    public UIButton CloseButton;
    Vector3 OriginalPos;

    public override string Title
    {
        get { return string.Empty; }
    }

    protected override void Awake()
    {
        base.Awake();
        BulletListView.ItemClickEvent += OnClickBulletinList;
        EventDelegate.Add(this.CloseButton.onClick, CloseBtnClickHandler);
        // Saved once so that each selection can put the scroll view back where it started.
        OriginalPos = this.BulletinView.transform.localPosition;
    }

    protected override void OnShow(object info)
    {
        BulletListView.DataProvider = BulletinModule.Instance.GetBulletinItemList();
        if (BulletinModule.Instance.GetBulletinItemList() != null && BulletinModule.Instance.GetBulletinItemList().Count > 0)
        {
            OnClickBulletinList(BulletinModule.Instance.GetBulletinItemList()[0]);
        }
    }

    private void OnClickBulletinList(object obj)
    {
        // Position and clip offset are reset before the view is filled, so a new bulletin is not
        // shown at the previous one's scroll position.
        this.BulletinView.transform.localPosition = OriginalPos;
        this.BulletinView.Panel.clipOffset = Vector2.zero;
        BulletinItem item = obj as BulletinItem;
        if (item != null)
        {
            BulletinName.text = item.TitleInfo;
            //Banner
            System.Collections.Generic.List<string> tmpString = new System.Collections.Generic.List<string>(new string[] { item.ImageUrl });
            // The banner gets an image only when the address is non-empty, and it is hidden
            // otherwise.
            if (!string.IsNullOrEmpty(item.ImageUrl))
            {
                Banner.Show(tmpString);
            }
            NGUITools.SetActive(Banner.gameObject, !string.IsNullOrEmpty(item.ImageUrl));
            //Time
            TimeContent.text = item.TimeInfo;
            NGUITools.SetActive(TimeContentTitle.gameObject, !string.IsNullOrEmpty(item.TimeInfo));
            NGUITools.SetActive(TimeContent.gameObject, !string.IsNullOrEmpty(item.TimeInfo));
            //Content
            InfoContent.text = item.ContentInfo;
            NGUITools.SetActive(InfoContentTitle.gameObject, !string.IsNullOrEmpty(item.ContentInfo));
            NGUITools.SetActive(InfoContent.gameObject, !string.IsNullOrEmpty(item.ContentInfo));

            // Repositions after the toggles so the table lays out only the sections that are
            // visible.
            ViewTable.Reposition();
        }
    }

    private void CloseBtnClickHandler()
    {
        Singleton<UIManager>.Instance.Close(UIName.BulletinLocal);
    }
}
