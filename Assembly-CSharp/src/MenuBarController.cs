/*
 * Controls the menu bar view. In Awake it connects each button to a UIManager page and sets which
 * optional buttons are visible: gacha on, VIP and transfer account off. Showing or hiding the view
 * runs setShowing, which places switchGroup at showY or 150 units below it and turns the switch
 * arrow to match. The switch button toggles by calling the view's own Hide or Show, so every
 * change goes through the UIView lifecycle.
 */
using System;

using UnityEngine;

using DivinaMProtocol;
using DivinaMProtocol.Common;

public class MenuBarController : UIView
{
    [SerializeField]
    private GameObject switchGroup;
    [SerializeField]
    private Transform switchBtnSprite;
    public UIButton actorBtn;
    public UIButton territoryBtn;
    public UIButton shopBtn;
    public UIButton socialBtn;
    public UIButton gachaBtn;
    public UIButton backpackBtn;
    public UIButton rewardBtn;
    public UIButton switchBtn;
    public UIButton transferAccountBtn;

    public GameObject gachaGroup;
    public UIButton vipBtn;
    public VIPLevelItemRenderer vipRenderner;

    /// <summary>
    /// Offset of the hidden position; with showY = 0 the group sits at -150 when hidden.
    /// </summary>
    private float hideY = -150f;

    /// <summary>
    /// Visible y, read once from the scene layout in Awake__switchMenu.
    /// </summary>
    private float showY;

    /// <summary>
    /// Starts true, so the first placement must use enforceSet to get past the unchanged-state
    /// check.
    /// </summary>
    private bool showingMenu = true;

    private bool switching;

    private void Awake__switchMenu()
    {
        showY = switchGroup.transform.localPosition.y;
        // Forced because showingMenu is already true, so without it the early return would skip
        // placing the group.
        setShowing(true, true, null, true);
    }

    private void SwitchClickHandler()
    {
        // Clicks are ignored while the switching flag is set.
        if (switching)
        {
            return;
        }

        if (showingMenu)
        {
            // Goes through Hide and Show rather than setShowing directly, so OnHide and OnShow
            // move the bar.
            Hide(false, null);
        }
        else
        {
            this.Show(null, null, true);
        }
    }

    private void renewSwitchBtn()
    {
        if (showingMenu)
        {
            // The arrow turns +90° while the menu is shown and -90° while it is hidden.
            switchBtnSprite.localRotation = Quaternion.Euler(new Vector3(0, 0, 90.0f));
        }
        else
        {
            switchBtnSprite.localRotation = Quaternion.Euler(new Vector3(0, 0, -90.0f));
        }
    }

    private void setShowing(bool showing, bool useTween, Action<UIView> endFunc = null, bool enforceSet = false)
    {
        useTween = false;

        // Repeated calls with the current state do nothing unless enforceSet is true.
        if (!enforceSet && showingMenu == showing)
        {
            return;
        }

        this.showingMenu = showing;

        this.renewSwitchBtn();

        Action callEndFunc = delegate
        {
            if (endFunc == null)
            {
                return;
            }

            // endFunc is cleared before it is invoked, so the callback can fire at most once.
            Action<UIView> end = endFunc;
            endFunc = null;
            end(this);
        };

        Vector3 t = switchGroup.transform.localPosition;

        if (!useTween)
        {
            if (showing)
            {
                t.y = this.showY;
            }
            else
            {
                t.y = this.showY + this.hideY;
            }

            // Places the group immediately at showY or at showY + hideY, then runs the end
            // callback.
            switchGroup.transform.localPosition = t;
            callEndFunc();

            return;
        }

        switching = true;

        TweenY tween = null;

        if (showing)
        {
            t.y = this.showY + this.hideY;
            switchGroup.transform.localPosition = t;
            tween = TweenY.Begin(switchGroup, 0.15f, this.showY);
        }
        else
        {
            t.y = this.showY;
            switchGroup.transform.localPosition = t;
            tween = TweenY.Begin(switchGroup, 0.15f, (this.showY + this.hideY));
        }

        EventDelegate.Callback cb = null;
        EventDelegate ed = null;
        cb = delegate
        {
            tween.RemoveOnFinished(ed);
            switching = false;
            callEndFunc();
        };
        ed = new EventDelegate(cb);
        tween.AddOnFinished(ed);
    }

    protected override void Awake()
    {
        EventDelegate.Add(actorBtn.onClick, this.actorClickHandler);
        EventDelegate.Add(territoryBtn.onClick, this.TerritoryClickHandler);
        EventDelegate.Add(shopBtn.onClick, this.ShopClickHandler);
        EventDelegate.Add(socialBtn.onClick, this.SocialClickHandler);
        EventDelegate.Add(backpackBtn.onClick, this.BackpackClickHandler);
        EventDelegate.Add(rewardBtn.onClick, this.RewardClickHandler);
        EventDelegate.Add(switchBtn.onClick, this.SwitchClickHandler);
        EventDelegate.Add(gachaBtn.onClick, this.GachaClickHandler);
        EventDelegate.Add(vipBtn.onClick, this.VipClickHandler);

        // Only gacha is unlocked; VIP and transfer account are hidden here.
        bool isUnLock = true;
        NGUITools.SetActive(gachaGroup, isUnLock);
        NGUITools.SetActive(vipBtn.gameObject, false, false);

        bool isUnLockTransferAccount = false;
        NGUITools.SetActive(transferAccountBtn.gameObject, isUnLockTransferAccount);

        // The menu's position is set before base.Awake runs.
        Awake__switchMenu();

        base.Awake();
    }
    /// <summary>
    /// Always false, so UIManager never waits on this view's transition.
    /// </summary>
    public override bool IsTransiting
    {
        get
        {
            return false;
        }
    }

    protected override void OnHide()
    {
        setShowing(false, true, null);
        base.OnHide();
    }

    protected override void OnShow(object info)
    {
        setShowing(true, true);
    }

    /// <summary>
    /// Empty, and base is not called, so the base OnShowLater does nothing for this view.
    /// </summary>
    protected override void OnShowLater()
    {
    }
    private void OnHomeClick()
    {
        Singleton<UIManager>.Instance.OpenNewPage(UIName.Main, null, true);
    }

    private void actorClickHandler()
    {
        Singleton<UIManager>.Instance.OpenNewPage(UIName.CardFuncList, null, true);
    }

    private void TerritoryClickHandler()
    {
        Singleton<UIManager>.Instance.OpenNewPage(UIName.Territory, null, true);
    }

    private void ShopClickHandler()
    {
        Singleton<UIManager>.Instance.OpenNewPage(UIName.Store, null, true);
    }

    private void SocialClickHandler()
    {
        Singleton<UIManager>.Instance.OpenNewPage(UIName.Social_MainPage, null, true);
    }

    private void GachaClickHandler()
    {
        Singleton<UIManager>.Instance.OpenNewPage(UIName.Gacha, null, true);
    }

    private void VipClickHandler()
    {
        Singleton<UIManager>.Instance.OpenNewPage(UIName.VIP, null, true);
    }

    private void BackpackClickHandler()
    {
        Singleton<UIManager>.Instance.OpenNewPage(UIName.ItemFuncList, null, true);
    }

    private void RewardClickHandler()
    {
        Singleton<UIManager>.Instance.OpenNewPage(UIName.AwardFuncList, null, true);
    }
}
