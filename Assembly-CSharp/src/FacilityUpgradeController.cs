/*
 * The upgrade page for one facility, which shows the current and next level, checks whether the
 * upgrade is allowed, sends the request and plays the result. OnShow accepts a FacilityItem or a
 * FacilityType and fills the page through UpdateItemInfo. The upgrade button sends
 * FacilityUpgradeReq, and the reply runs UpdateLevelHandler, which redraws the page and, on
 * success, plays the icon effects and then the level-up sprite fade. That sprite closes when the
 * fade ends or when colliderObject is clicked, and upgrades of a workshop or the equipment lab
 * then pop up FacilityUpgradeList.
 */
using System;
using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.Territory;
using UnityEngine;


public class FacilityUpgradeController : UIViewContainer
{
    /// <summary>
    /// 設施名稱
    /// </summary>
    public UILabel nameField;
    /// <summary>
    /// 下一等級設施名稱
    /// </summary>
    public UILabel nextNameField;
    /// <summary>
    /// 設施等級範本
    /// </summary>
    public UILabel nowContextField;
    /// <summary>
    /// 下一等級設施等級範本
    /// </summary>
    public UILabel nextContextField;
    /// <summary>
    /// 目前設施等級
    /// </summary>
    public UILabel NowRequireLevel;
    /// <summary>
    /// 升級所需設施等級
    /// </summary>
    public UILabel NextRequireLevel;
    /// <summary>
    /// 升級按鈕
    /// </summary>
    public UIButton upgradeBtn;
    /// <summary>
    /// 升級所需素材列表
    /// </summary>
    public UISimpleList materialList;
    /// <summary>
    /// 目前設施圖標
    /// </summary>
    public FacilityItemRenderer facilityIcon;
    /// <summary>
    /// 下一等級設施圖標
    /// </summary>
    public FacilityItemRenderer nextFacilityIcon;
    /// <summary>
    /// 升級需要的卡勒
    /// </summary>
    public UILabel costField;
    /// <summary>
    /// 等級圖標箭頭
    /// </summary>
    public MotionCursor arrowCursor;

    /// <summary>
    /// The facility shown. If OnShow receives neither a FacilityItem nor a FacilityType, this keeps
    /// its previous value.
    /// </summary>
    private FacilityItem currentItem;

    public GameObject colliderObject;

    /// <summary>
    /// Effect instances parented under the current and next icons. They are destroyed before being
    /// replaced, when the effect finishes, and in OnHideLater.
    /// </summary>
    private GameObject EffectObject;
    private GameObject NextEffectObject;

    /// <summary>
    /// 升級後文字
    /// </summary>
    public UISprite spriteLevelUp;

    public override string Title
    {
        get { return ConstDataUtil.GetUIText(541); }
    }

    protected override void Awake()
    {
        // Awake runs once per object, so these += subscriptions do not pile up across repeated
        // shows.
        UIEventListener.Get(colliderObject).onClick += OnBackgroundClick;
        UIEventListener.Get(upgradeBtn.gameObject).onClick += UpgradeClickHandler;
        materialList.IsAutoHide = false;

        base.Awake();
    }

    protected override void OnShow(object info)
    {
        if (info is FacilityItem)
        {
            currentItem = info as FacilityItem;
        }
        else if (info is FacilityType)
        {
            currentItem = ModuleBase<TerritoryModule>.Instance.FindFacility((FacilityType)info);
        }

        if (currentItem != null)
        {
            UpdateItemInfo();
        }
        else
        {
            Debug.LogWarning("顯示失敗, 傳入的資料不正確");
        }

        // Each show starts with the level-up sprite and its click-catching collider hidden.
        NGUITools.SetActive(spriteLevelUp.gameObject, false);
        colliderObject.SetActive(false);
    }

    protected override void OnHideLater()
    {
        if (EffectObject != null)
        {
            // Effects are destroyed only after the page hides, so they are not left parented under
            // the icons.
            NGUITools.Destroy(EffectObject);
        }

        if (NextEffectObject != null)
        {
            NGUITools.Destroy(NextEffectObject);
        }
    }

    protected override void OnHide()
    {
        NGUITools.SetActive(spriteLevelUp.gameObject, false);
        colliderObject.SetActive(false);
    }

    /// <summary>
    /// 顯示設施訊息
    /// </summary>
    private void UpdateItemInfo()
    {
        // Gold is checked against n_DEVCOST of the current level's data row, and that same cost is
        // shown below.
        bool enableUpgrade       = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Gold >= currentItem.NowLevelData.n_DEVCOST;
        DEVELOPLAB_NAME drName   = ConstDataUtil.DataReader.GetRow<DEVELOPLAB_NAME>((short)SystemTextRow.DEVELOPLAB_NAME, currentItem.NowLevelData.n_ID);

        nowContextField.text     = drName.s_TIP;
        NowRequireLevel.text     = ConstDataUtil.GetUIText(921).Replace("$V1", currentItem.NowLevelData.n_PLAYERLV.ToString());
        nameField.text           = drName.s_NAME;

        facilityIcon.Data        = currentItem;
        // A copy of the item raised one level feeds the next icon and supplies the next level's
        // player-level requirement below.
        FacilityItem nextItem    = currentItem.ShallowCopy();
        nextItem.UpdateLevel(nextItem.Level + 1);
        nextFacilityIcon.Data    = nextItem;

        bool enableUpgradeButton = true;

        if (!currentItem.IsMaxLevel)
        {
            DEVELOPLAB_NAME nextDRName          = ConstDataUtil.DataReader.GetRow<DEVELOPLAB_NAME>((short)SystemTextRow.DEVELOPLAB_NAME, currentItem.GetDataByLevel(currentItem.Level + 1).n_ID);
            // This compares the required player level for the next level with the player's level;
            // false turns the label red and later blocks the button.
            bool enableNextLevel                = nextItem.NowLevelData.n_PLAYERLV <= ModuleBase<PlayerDataModule>.Instance.Level;

            nextContextField.text               = nextDRName.s_TIP;
            NextRequireLevel.text               = ConstDataUtil.GetUIText(921).Replace("$V1", nextItem.NowLevelData.n_PLAYERLV.ToString());
            NextRequireLevel.color              = enableNextLevel ? Color.black : Color.red;
            nextNameField.text                  = nextDRName.s_NAME;
            costField.text                      = currentItem.NowLevelData.n_DEVCOST.ToString();
            costField.color                     = enableUpgrade ? Color.white : Color.red;
            List<MaterialData> materials        = currentItem.ListMaterials();
            materialList.DataProvider           = materials;
            materialList.Invalidate(true);
            materialList.Refresh(true);
            NGUITools.SetActive(arrowCursor.gameObject, true);

            // The prerequisite applies when n_DEVTYPE_NEED > 0: that facility must be at least
            // n_DEVLV_NEED. For example, if type 3 at level 2 is needed and that facility is at
            // level 1, the button stays disabled. If the need is 0 or the facility is not found,
            // the check passes.
            FacilityItem preFacility            = currentItem.NowLevelData.n_DEVTYPE_NEED > 0 ? ModuleBase<TerritoryModule>.Instance.FindFacility((FacilityType)(Int16)currentItem.NowLevelData.n_DEVTYPE_NEED) : null;
            enableUpgradeButton                 = (preFacility == null || (preFacility.Level >= currentItem.NowLevelData.n_DEVLV_NEED));

            // The remaining checks run in order, each only while the button is still enabled:
            // gold, then every material renderer's IsAvaiable, then the next level's player-level
            // requirement. Any failure leaves the button disabled.
            if (enableUpgradeButton)
            {
                enableUpgradeButton             = enableUpgrade;
            }

            if (enableUpgradeButton)
            {
                // Materials are judged by the renderers built by the Refresh above, so this loop
                // must come after that refresh.
                foreach (MaterialDataItemRenderer item in materialList.ListItemRenderers())
                {
                    if (!item.IsAvaiable)
                    {
                        enableUpgradeButton     = false;
                        break;
                    }
                }
            }

            if (enableUpgradeButton)
            {
                enableUpgradeButton             = enableNextLevel;
            }
        }
        else
        {
            // At max level the next column, cost and materials are cleared, and the button is
            // always disabled.
            nextContextField.text     = string.Empty;
            NextRequireLevel.text     = string.Empty;
            nextNameField.text        = string.Empty;
            costField.text            = string.Empty;
            materialList.DataProvider = null;
            NGUITools.SetActive(arrowCursor.gameObject, false);

            enableUpgradeButton       = false;
        }

        upgradeBtn.isEnabled          = enableUpgradeButton;
    }

    /// <summary>
    /// 按下升級按鈕
    /// </summary>
    /// <param name="go"></param>
    private void UpgradeClickHandler(GameObject go)
    {
        //向Server要求升級
        FacilityUpgradeReq req  = new FacilityUpgradeReq();
        req.m_iUpgradeFacilityType = (Int16)currentItem.Type;
        // UpdateLevelHandler runs when the server reply to this request arrives.
        ModuleBase<TerritoryModule>.Instance.SendCommand(req, UpdateLevelHandler);
    }

    /// <summary>
    /// 更新設施等級
    /// </summary>
    /// <param name="evt"></param>
    private void UpdateLevelHandler(ServerServiceEvent evt)
    {
        // The page is redrawn for any reply, success or not, before the result is checked.
        UpdateItemInfo();

        FacilityUpgradeRes res      = evt.data as FacilityUpgradeRes;

        if (res != null && res.iResultValue == Response_Result.success_Upgrade)
        {                                                                       
            // Clicks are turned off while the effect plays; PlayLevelupEffect turns them back on,
            // whether it is reached directly or through OnEffectFinish.
            UIHelper.UseClick = false;

            // PlayEffect returns true only when the current-icon effect started with a finish
            // callback; otherwise the level-up sprite is shown at once.
            if (!PlayEffect())
            {
                PlayLevelupEffect();
            }

            // 升級成功
            // 如果是工房的話, 要將升級成功得到的素材, 取消new標記
            if (currentItem.Type == FacilityType.WORKSHOP1
                || currentItem.Type == FacilityType.WORKSHOP2
                || currentItem.Type == FacilityType.WORKSHOP3)
            {
                // For workshops, CheckWorkShopItemIsNew is called with the dataRef id of each item
                // listed for this type at its current level.
                List<WorkshopItem> listWorkShops = ModuleBase<TerritoryModule>.Instance.ListWorkShopItemByTypeInNowLv(currentItem.Type);

                foreach (var item in listWorkShops)
                {
                    ModuleBase<PlayerDataModule>.Instance.CheckWorkShopItemIsNew(item.dataRef.n_ID);
                }
            }
        }
    }

    /// <summary>
    /// Spawns the same effect prefab under both icons at a fixed offset, and destroys any spawn
    /// that has no "source" child. The next-icon tween runs with no callback; only the current-icon
    /// tween reports to OnEffectFinish. So the method returns true only when the second spawn
    /// succeeds.
    /// </summary>
    private bool PlayEffect()
    {
        if (NextEffectObject != null)
        {
            NGUITools.Destroy(NextEffectObject);
        }

        GameObject holder   = Singleton<AssetManager>.Instance.GetAssetFromLocal<GameObject>(AssetHelper.GetFX("U_MAIN_008_FX_01"), true, false); ;

        if (holder != null)
        {
            NextEffectObject       = NGUITools.AddChild(nextFacilityIcon.gameObject, holder);

            if (NextEffectObject != null)
            {
                NextEffectObject.transform.localPosition   = new Vector3(-146f, -212f, 0);
                GameObject prefab   = Extension.FindInChild(NextEffectObject, "source");

                if (prefab != null)
                {
                    TweenEffect tweenEffect         = prefab.GetComponentInChildren<TweenEffect>();
                    tweenEffect.Execute(null);
                }
                else
                {
                    NGUITools.Destroy(NextEffectObject);
                }
            }
        }

        if (EffectObject != null)
        {
            NGUITools.Destroy(EffectObject);
        }

        holder      = Singleton<AssetManager>.Instance.GetAssetFromLocal<GameObject>(AssetHelper.GetFX("U_MAIN_008_FX_01"), true, false);

        if (holder != null)
        {
            EffectObject           = NGUITools.AddChild(facilityIcon.gameObject, holder);

            if (EffectObject != null)
            {
                EffectObject.transform.localPosition   = new Vector3(-146f, -212f, 0);
                GameObject prefab   = Extension.FindInChild(EffectObject, "source");

                if (prefab != null)
                {
                    TweenEffect tweenEffect         = prefab.GetComponentInChildren<TweenEffect>();
                    tweenEffect.Execute(OnEffectFinish);
                    return true;
                }
                else
                {
                    NGUITools.Destroy(EffectObject);
                }
            }
        }

        return false;
    }

    private void OnEffectFinish(IOperation op)
    {
        NGUITools.Destroy(EffectObject);
        NGUITools.Destroy(NextEffectObject);

        PlayLevelupEffect();
    }

    /// <summary>
    /// Fades the level-up sprite from alpha 0 to 1 over one second. Sample(0) applies alpha 0 at
    /// once so the sprite does not flash at full opacity, and the true argument makes the finish
    /// handler fire only once. The collider is enabled so a background click can end the display
    /// early.
    /// </summary>
    private void PlayLevelupEffect()
    {
        NGUITools.SetActive(spriteLevelUp.gameObject, true);
        TweenAlpha tween        = TweenAlpha.Begin(spriteLevelUp.gameObject, 1, 1);
        tween.from              = 0;
        tween.Sample(0, false);
        EventDelegate.Add(tween.onFinished, TweenEndHandler, true);

        colliderObject.SetActive(true);

        UIHelper.UseClick       = true;
    }

    /// <summary>
    /// 當按下空白處理
    /// </summary>
    /// <param name="obj"></param>
    private void OnBackgroundClick(GameObject obj)
    {
        // On an early close, the sprite and collider are hidden and then the same end logic runs
        // as for a finished fade.
        NGUITools.SetActive(spriteLevelUp.gameObject, false);
        colliderObject.SetActive(false);
        TweenEndHandler();
    }

    private void TweenEndHandler()
    {
        // These steps repeat OnBackgroundClick's hiding, so a fade that ends on its own also
        // clears the page.
        NGUITools.SetActive(spriteLevelUp.gameObject, false);
        colliderObject.SetActive(false);

        // 升級工坊類，需要彈出提示視窗
        if (currentItem.Type == FacilityType.WORKSHOP1
            || currentItem.Type == FacilityType.WORKSHOP2
            || currentItem.Type == FacilityType.WORKSHOP3
            || currentItem.Type == FacilityType.EQUIPEMENT_LAB
            )
        {
            // The popup receives the upgraded item and uses it to list the workshop or lab entries
            // of the new level.
            Singleton<UIManager>.Instance.Popup(UIName.FacilityUpgradeList, currentItem, false, false, false);
        }
    }
}
