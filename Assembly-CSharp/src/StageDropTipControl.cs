/*
 * Shows a popup listing the stages of one scene and the recommended drops for a chosen stage. Show
 * takes the scene from its data argument or falls back to the last scene in WorldModule, shows the
 * normal or elite button group, and fills the stage list; the first stage's drops are loaded at
 * once if it is cleared, otherwise stage ID 0 is used. Clicking a stage row arrives through
 * ClickStageButton, which reloads the name label and the drop list. Drop entries are read from the
 * DROP_RECOMMEND row linked to the stage, then regrouped by type and strength before going to
 * ItemListView.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Galnevia.Common;
using System;
using DivinaMProtocol;

public class StageDropTipControl : UIViewContainer
{
    public UIButton closeBtn ;

    public GameObject normalBtnGroup;
    public GameObject eliteBtnGroup;

    public UIItemList StageListView = null;
    public UIItemList ItemListView = null;

    public UILabel StageName;

    private List<StageDropTipItem> StageList = null;
    private List<TreasureHuntTipItem> ItemList = null;

    private SceneItem currentSceneItem;

    /// <summary>
    /// Number of numbered column pairs read from a DROP_RECOMMEND row, n_TYPE_1/n_VALUE_1 through
    /// n_TYPE_20/n_VALUE_20.
    /// </summary>
    private int MaxDropRecommedItemNum = 20;

    public override string Title
    {
        get
        {
            return ConstDataUtil.GetUIText(1203);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        EventDelegate.Add(closeBtn.onClick,ClickCloseBtn);

        // Stage renderers dispatch their stage ID through this event, so each row click reaches
        // ClickStageButton.
        this.StageListView.ItemClickEvent += ClickStageButton;
        this.StageList = new List<StageDropTipItem>();
        this.ItemList = new List<TreasureHuntTipItem>();
    }

    public override void Show(object data = null, Action<UIView> callback = null, bool useTransition = true)
    {
        // A null argument, or one that is not a SceneItem, falls back to the last visited scene.
        currentSceneItem = data as SceneItem;
        if (currentSceneItem == null)
        {
            currentSceneItem = ModuleBase<WorldModule>.Instance.LastScene;
        }

        // One group is shown for a normal or an elite scene; any other scene type hides both.
        NGUITools.SetActive(normalBtnGroup.gameObject, currentSceneItem.SceneType == StageType.Normal);
        NGUITools.SetActive(eliteBtnGroup.gameObject, currentSceneItem.SceneType == StageType.Elite);

        // The lists are filled before base.Show runs.
        ShowStageList();

        base.Show(data, callback, useTransition);
    }

    private void ClickStageButton(object obj)
    {
        // obj is the stage ID passed by StageDropTipRenderer.OnClick through DispatchItemClick.
        int id = Convert.ToInt32(obj);
        
        ShowStageName(id);

        GetItemList(id);
    }

    private void ClickCloseBtn()
    {
        UIManager.Instance.Close(this, false);
    }

    private void ShowStageList()
    {
        int firstStageID = 0;

        StageListView.DataProvider = ParseStageIDs(currentSceneItem, out firstStageID);

        this.StageListView.Invalidate();
        this.StageListView.Refresh();

        // When the first stage is not cleared, firstStageID is 0, and GetItemList returns early if
        // the STAGE table gives no row for 0.
        ShowStageName(firstStageID);

        GetItemList(firstStageID);
    }

    private List<StageDropTipItem> ParseStageIDs(SceneItem selectedScene, out int firstStageID)
    {
        firstStageID = 0;
        List<StageDropTipItem> stageIDs = new List<StageDropTipItem>();

        foreach (StageItem item in selectedScene.LocationList)
        {
            // Only the first stage can set firstStageID: once one entry is added Count is nonzero,
            // so if the first stage is not cleared the result stays 0.
            if (stageIDs.Count == 0)
            {
                if (item.IsClear)
                {
                    firstStageID = item.Data.n_ID;
                }
            }
            // Every stage is listed, cleared or not; the renderer disables uncleared rows.
            stageIDs.Add(new StageDropTipItem(item.Data.n_ID,item.IsClear ));
        }

        return stageIDs;
    }

    /// <summary>
    /// Same as ParseStageIDs but flattens the stages of several scenes in order; only the very
    /// first stage overall can set firstStageID.
    /// </summary>
    private List<StageDropTipItem> ParseStageID(List<SceneItem> sceneList, out int firstStageID)
    {
        firstStageID = 0;
        List<StageDropTipItem> stageIDs = new List<StageDropTipItem>();

        foreach (SceneItem scenData in sceneList)
        {
            foreach (StageItem item in scenData.LocationList)
            {
                if (stageIDs.Count == 0)
                {
                    if (item.IsClear)
                    {
                        firstStageID = item.Data.n_ID;
                    }
                }
                stageIDs.Add(new StageDropTipItem(item.Data.n_ID, item.IsClear));
            }
        }

        return stageIDs;
    }

    private void GetItemList(int stageID)
    {
        // The old list and provider are cleared first, so any early return below leaves
        // ItemListView with a null data provider.
        this.ItemList.Clear();
        this.ItemListView.DataProvider = null;
        
        DataRow rowSTAGE = ConstDataReader.Instance.GetRow(PACKNAME.STAGE, stageID);
        if (rowSTAGE == null)
        {
            return;
        }
        int drop_recommmend_id = rowSTAGE.Field<int>(TABLE.n_DROP_RECOMMEND);

        DataTable tableDROP_RECOMMEND = ConstDataReader.Instance.GetTable(PACKNAME.DROP_RECOMMEND);
        if (tableDROP_RECOMMEND == null)
        {
            return;
        }

        DataRow rowDROP_RECOMMEND = ConstDataReader.Instance.GetRowByFullID<DROP_RECOMMEND>(drop_recommmend_id);
        if (rowDROP_RECOMMEND == null)
        {
            return;
        }

        // Slot i reads n_TYPE_i and n_VALUE_i; a type of 0 or below marks an empty slot and is
        // skipped, so filled slots need not be contiguous.
        for (int i = 1; i <= MaxDropRecommedItemNum; i++)
        {
            int itemType = rowDROP_RECOMMEND.Field<int>(string.Format("n_TYPE_{0}", i));
            int itemDataId = rowDROP_RECOMMEND.Field<int>(string.Format("n_VALUE_{0}", i));

            if (itemType <= 0)
            {
                continue;
            }

            TreasureHuntTipItem item = new TreasureHuntTipItem();
            // The cast to byte keeps only the low 8 bits, e.g. a type of 257 becomes 1.
            item.type = (DivinaMProtocol.ExchangeType)((byte)itemType);
            item.iValueX = itemDataId;
            this.ItemList.Add(item);
        }

        // SortItemList replaces ItemList with a new list, so the provider is assigned only
        // afterwards.
        SortItemList();
        this.ItemListView.DataProvider = ItemList;
        this.ItemListView.Refresh();
    }

    /// <summary>
    /// Rebuilds ItemList grouped in a fixed order: items, coins, energy, elements, weapons, cards,
    /// illustrations. Items, cards and illustrations are sorted by descending n_INTENSITY,
    /// illustrations by the card named in their n_EXCHANGE_ID; the coin to weapon groups keep slot
    /// order. Entries of any other type are dropped.
    /// </summary>
    private void SortItemList()
    {
        List<TreasureHuntTipItem> sorted = new List<TreasureHuntTipItem>();

        var items = (from item in ItemList where item.type == ExchangeType.EXCHANGE_TYPE_ITEM select item).ToList();

        items.Sort((x, y) =>
        {
            ITEM_DATA xData = ConstDataReader.Instance.GetRowByFullID<ITEM_DATA>(x.iValueX);
            ITEM_DATA yData = ConstDataReader.Instance.GetRowByFullID<ITEM_DATA>(y.iValueX);
            if (xData != null && yData != null)
            {
                // The negated compare gives descending order, e.g. intensities 3 and 5 put 5
                // first. Missing data compares as equal.
                return -xData.n_INTENSITY.CompareTo(yData.n_INTENSITY);
            }
            return 0;
        });

        // sorted is still empty here, so this just copies the sorted items.
        sorted = sorted.Concat(items).ToList();

        sorted.AddRange(from item in ItemList where item.type == ExchangeType.EXCHANGE_TYPE_COIN select item);
        sorted.AddRange(from item in ItemList where item.type == ExchangeType.EXCHANGE_TYPE_ENERGY select item);
        sorted.AddRange(from item in ItemList where item.type == ExchangeType.EXCHANGE_TYPE_ELEMENT select item);
        sorted.AddRange(from item in ItemList where item.type == ExchangeType.EXCHANGE_TYPE_WEAPON select item);

        items = (from item in ItemList where item.type == ExchangeType.EXCHANGE_TYPE_CARD select item).ToList();

        items.Sort((x, y) =>
        {
            CARD_DATA xData = ConstDataReader.Instance.GetRowByFullID<CARD_DATA>(x.iValueX);
            CARD_DATA yData = ConstDataReader.Instance.GetRowByFullID<CARD_DATA>(y.iValueX);
            if (xData != null && yData != null)
            {
                return -xData.n_INTENSITY.CompareTo(yData.n_INTENSITY);
            }
            return 0;
        });

        sorted = sorted.Concat(items).ToList();

        items = (from item in ItemList where item.type == ExchangeType.EXCHANGE_TYPE_ILLUSTRATION select item).ToList();

        items.Sort((x, y) =>
        {
            IIIUSTRATIONS xData = ConstDataReader.Instance.GetRowByFullID<IIIUSTRATIONS>(x.iValueX);
            IIIUSTRATIONS yData = ConstDataReader.Instance.GetRowByFullID<IIIUSTRATIONS>(y.iValueX);
            if (xData != null && yData != null)
            {
                CARD_DATA xCard = ConstDataReader.Instance.GetRowByFullID<CARD_DATA>(xData.n_EXCHANGE_ID);
                CARD_DATA yCard = ConstDataReader.Instance.GetRowByFullID<CARD_DATA>(yData.n_EXCHANGE_ID);
                if (xCard != null && yCard != null)
                {
                    return -xCard.n_INTENSITY.CompareTo(yCard.n_INTENSITY);
                }
                return 0;
            }
            return 0;
        });

        sorted = sorted.Concat(items).ToList();

        ItemList = sorted;
    }

    private void ShowStageName(int stageID)
    {
        // StageName is optional; without it the label update is skipped.
        if (StageName != null)
        {
            StageName.text = ConstDataUtil.GetStageName(stageID);
        }
    }
}
