/*
 * Supplies rows to the stage list view from a dictionary keyed by row index and starts a battle
 * when a row is clicked. StageListController fills the dictionary with SetStageList and then calls
 * ReloadData.
 */
using UnityEngine;
using System.Collections.Generic;
using Galnevia.Common;


public class StageListViewController : UIListViewController {
    int nClickIndex = 0;

    private Dictionary<int, STAGE> Stage = new Dictionary<int, STAGE>();

    /// <summary>
    /// Static gate shared by all instances; while true, row clicks are ignored.
    /// StageListController.Show resets it.
    /// </summary>
    public static bool bIsSelect = false;

    public override UIListViewItem ItemAtIndex(int index)
    {
        StageListViewItem listItem = NGUITools.AddChild(listView.gameObject, listViewItemPrefab).GetComponent<StageListViewItem>();
        STAGE stage = null;
        Stage.TryGetValue(index,out stage);
        if (stage == null)
        {
            Debug.Log("null");
            return null;
        }
        int nCost = stage.n_COST;
        listItem.SetEnergyText(nCost.ToString());
        int nRound = stage.n_STAGE_NUM;
        listItem.SetRoundsText(nRound.ToString());
        int nProgress = (int)ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Progress;
        int nProgressExpert = (int)ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.ProgressElite;
        // A stage is marked new when its condition ID equals the player's current progress for its
        // type.
        if ((stage.n_TYPE == (int)StageType.Normal && stage.n_CONDITION_ID == nProgress)
            || (stage.n_TYPE == (int)StageType.Elite && stage.n_CONDITION_ID == nProgressExpert))
        {
            listItem.ShowNew();
        }

        int nstageID = stage.n_ID;
        LoadTextData(nstageID,listItem);

        return listItem;
    }

    void LoadTextData(int nStageID, StageListViewItem listItem)
    {
        DataRow row = ConstDataReader.Instance.GetRow(PACKNAME.STAGE_NAME, nStageID);
        if (row != null)
        {
            string name = (string)row.Field<string>(TABLE.s_NAME);
            listItem.SetNameText(name);
            name = (string)row.Field<string>(TABLE.s_NOTE);
            listItem.SetAboutText(name);
        }
    }

    private bool CheckSomething(STAGE stage)
    {
        if(ModuleBase<WorldModule>.Instance.IsOverBattleTimes(stage))
            return false;

        return true;
    }

    public override void DidClickItemAtIndex(UIListViewItem listViewItem, int index)
    {
        
        nClickIndex = index;
        if (bIsSelect)
        {
            return;
        }
        Debug.Log("nClickIndex : " + nClickIndex.ToString());
        // A stage WorldModule reports as over its battle limit does nothing on click.
        if (!CheckSomething(Stage[nClickIndex]))
        {
            return;
        }
        DoBattle();
    }

    public void  DoBattle()
    {
        Debug.Log("do something");
 
        if (!Stage.ContainsKey(nClickIndex))
        {
            return;
        }
        
        // Battle parameters are stored in static fields before the scene changes.
        EnterSelectBattleScene.StageData = Stage[nClickIndex];
        EnterSelectBattleScene.CurStage = 0;
        EnterSelectBattleScene.NextStage = 0;

        UIWindowManager.ClearWindowStack();
        // Loads the next scene by build index, then hands the stage to WorldModule.
        Application.LoadLevel(Application.loadedLevel + 1);
        ModuleBase<WorldModule>.Instance.DoBattle(Stage[nClickIndex]);
    }

    public override int NumberOfItems()
    {
        return Stage.Count;
    }

    public void SetStageList(Dictionary<int, STAGE> StageDic)
    {
        // Stores the reference, so later changes to the caller's dictionary show up here.
        Stage = StageDic;
    }

    public override void ReloadData()
    {
        base.ReloadData();
    }
}
