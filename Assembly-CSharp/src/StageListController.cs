/*
 * Drives the stage selection window for one area: area name, description, map name and texture,
 * player level, experience and energy bars, and the stage list with normal and expert tabs.
 * ChangeAreaID is the entry point; it reloads everything and reapplies the current tab, but does
 * nothing when the area is unchanged and player progress has not moved. Progress is tracked
 * through the PlayerDataModule change event, subscribed in Start and removed in OnDestroy. Tab
 * clicks set state, rebuild StageListViewController from NormalStage or ExpertStage, and swap
 * colours between the two buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using Galnevia.Common;

public class StageListController :UIWindow<StageListController>
{
    public GameObject BackButton;
    public GameObject NormalButton;
    public GameObject ExpertButton;
    public GameObject GroupObject;

    public UISlider ExpSlider;
    public UISlider EnergySlider;
    public UILabel  Level;

    public UILabel AreaName;
    public UILabel AreaAbout;
    public UILabel MapName;
    public UITexture AreaTexture;

    private StageListViewController ListViewController;
    private int m_nAreaID=0;
    /// <summary>
    /// These dictionaries are handed by reference to StageListViewController, so clearing them here
    /// also empties the list's data.
    /// </summary>
    private Dictionary<int, STAGE> NormalStage = new Dictionary<int, STAGE>();
    private Dictionary<int, STAGE> ExpertStage = new Dictionary<int, STAGE>();

    /// <summary>
    /// Remembered tab; ChangeAreaID reopens whichever tab was last chosen.
    /// </summary>
    private StageType state = StageType.Normal;

    int nProgress = 0;
    int nProgressExpert = 0;

    UISprite NormalBackGround;
    UILabel NormalLabel;
    UISprite ExpertBackGround;
    UILabel ExpertLabel;

    Color LabelPreColor = Color.white;
    Color BGPreColor = Color.white;

    /// <summary>
    /// Tint for the inactive tab's sprite and label; the active tab gets the colours cached by
    /// InitialColor.
    /// </summary>
    public Color ChangeColor = new Color(1f,1f,1f,1f);

    /// <summary>
    /// Set when progress changes so the next ChangeAreaID reloads even for the same area; cleared
    /// during that reload.
    /// </summary>
    bool IsProgressChange = false;

    public override void Show(object obj = null)
    {
        NGUITools.SetActive(GroupObject,true);
        // Clears the shared static flag so list clicks can start a battle again.
        StageListViewController.bIsSelect=false;
    }

    public override void Hide()
    {
        NGUITools.SetActive(GroupObject,false);
    }

	// Use this for initialization
	void Start ()
    {
        nProgress = (int)ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Progress;
        nProgressExpert = (int)ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.ProgressElite;
        ModuleBase<PlayerDataModule>.Instance.OnPlayerDataChanged += PlayerDataChange;
        if (ListViewController == null)
        {
            ListViewController = GetComponent<StageListViewController>();
        }
        UIEventListener.Get(BackButton).onClick += OnBackClick;
        UIEventListener.Get(NormalButton).onClick += OnNormalClick;
        UIEventListener.Get(ExpertButton).onClick += OnExpertClick;
	}

    protected override void OnDestroy()
    {
        ModuleBase<PlayerDataModule>.Instance.OnPlayerDataChanged -= PlayerDataChange;
        base.OnDestroy();
    }

    void PlayerDataChange()
    {
        int nP = (int)ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Progress;
        int nPEx = (int)ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.ProgressElite;
        // Only records that a change occurred; the window refreshes on the next ChangeAreaID, not
        // here.
        if (nP != nProgress || nPEx != nProgressExpert)
        {
            nProgress = nP;
            nProgressExpert = nPEx;
            IsProgressChange=true;
        }
    }

    void LoadConstantData()
    {
    }

    void LoadTextData()
    {
        DataRow WorldRow = ConstDataReader.Instance.GetRow(PACKNAME.AREA_NAME, m_nAreaID);
        if (WorldRow != null)
        {
            string name = (string)WorldRow.Field<string>(TABLE.s_NAME);
            UpdateAreaName(name);
            name = (string)WorldRow.Field<string>(TABLE.s_NOTE);
            UpdateAreaAbout(name);
        }

        // The map name is keyed by the last world's location, not by m_nAreaID.
        DataRow dr = ConstDataReader.Instance.GetRow("MAP_NAME", ModuleBase<WorldModule>.Instance.LastWorld.LocationID);
        if (dr != null)
        {
            string sName = (string)dr.Field<string>(TABLE.s_NAME);
            MapName.text = sName;
        }

    }

    void Update()
    {
    }

    void ShowBattleList()
    {
        if (ListViewController == null)
        {
            return;
        }

        ListViewController.ClearData();
        if (state == StageType.Normal)
        {
            ListViewController.SetStageList(NormalStage);
        }
        else if (state == StageType.Elite)
        {
            ListViewController.SetStageList(ExpertStage);
        }
        ListViewController.ReloadData();
    }

    public void ChangeAreaID(int nAreaID)
    {
        if (nAreaID == m_nAreaID&&!IsProgressChange)
        {
            return;
        }
        m_nAreaID = nAreaID;
        
        // InitialColor must run before the tab click below, which writes to the sprites and labels
        // it caches.
        InitialColor();
        UpdateConstantData();
        IsProgressChange = false;
        UpdateTextData();
        UpdatePlayerInfo();
        UpdateAreaTexture();
        if (state == StageType.Normal)
        {
            OnNormalClick(null);
        }
        else if (state == StageType.Elite)
        {
            OnExpertClick(null);
        }
    }

    void UpdateConstantData()
    {
        NormalStage.Clear();
        ExpertStage.Clear();
        LoadConstantData();
    }

    void UpdateTextData()
    {
        LoadTextData();
    }

    void UpdateStageShow()
    {
    }

    void UpdatePlayerInfo()
    {
        DataTable table = ConstDataReader.Instance.GetTable("LEVEL_DATA");
        int exp = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Exp;
        // Finds the first level whose cumulative total exceeds exp, starting at row 1 so row i-1
        // exists. Example: exp 150, row 1 total 100, row 2 total 300 with n_EXP 200 gives level 2
        // and (200 - (300 - 150)) / 200 = 0.25. Max energy comes from the previous row. If exp
        // reaches every total, nothing is updated.
        for (int i = 1; i < table.Rows.Count; i++)
        {
            int total = table.Rows[i].Field<int>("n_STAR0_TOTALEXP");
            if (exp < total)
            {
                Level.text = i.ToString();
                int levelExp = table.Rows[i].Field<int>("n_EXP");
                float expRatio = (float)(levelExp - (total - exp)) / (float)levelExp;
                ExpSlider.value = expRatio;

                int maxEnergy = table.Rows[i - 1].Field<int>("n_MAX_ACT");
                expRatio = (float)ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.ActionPoint / (float)maxEnergy;
                EnergySlider.value = expRatio;

                break;
            }
        }
    }

    void UpdateAreaName(string s)
    {
        AreaName.text = s;
    }

    void UpdateAreaAbout(string s)
    {
        AreaAbout.text = s;
    }

    void UpdateAreaTexture()
    {
        Debug.Log("update texture");
        if (AreaTexture != null)
        {
            DataRow dr = ConstDataReader.Instance.GetRow("AREA", m_nAreaID);
            if (dr != null)
            {
                string name = (string)dr.Field<string>(TABLE.s_MODEL_ID);
                // The texture is loaded from Resources at Texture/ followed by the area's model
                // ID.
                string url = "Texture/" + name;
                AreaTexture.mainTexture = Resources.Load(url,typeof(Texture2D)) as Texture2D;
            }
        }
    }

    public int GetAreaID()
    {
        return m_nAreaID;
    }

    void InitialColor()
    {
        // Untinted colours are captured only on first lookup, before any tab tinting, so later
        // calls keep them.
        if (NormalBackGround == null)
        {
            NormalBackGround = NormalButton.GetComponentInChildren<UISprite>();
            if (NormalBackGround != null)
            {
                BGPreColor = NormalBackGround.color;
            }
        }
        if (NormalLabel == null)
        {
            NormalLabel = NormalButton.GetComponentInChildren<UILabel>();
            if (NormalLabel != null)
            {
                LabelPreColor = NormalLabel.color;
            }
        }

        // Expert colours are not captured; the active expert tab uses the normal tab's cached
        // colours.
        if (ExpertBackGround == null)
        {
            ExpertBackGround = ExpertButton.GetComponentInChildren<UISprite>();
        }

        if (ExpertLabel == null)
        {
            ExpertLabel = ExpertButton.GetComponentInChildren<UILabel>();
        }

        if (NormalBackGround == null || NormalLabel == null || 
            ExpertBackGround == null || ExpertLabel == null)
        {
            Debug.Log("null");
        }

    }

    void OnBackClick(GameObject button)
    {
        Return(null);
    }

    void OnNormalClick(GameObject button)
    {
        Debug.Log("click normal button");
        state = StageType.Normal;
        ShowBattleList();
        // The normal tab gets its cached colours and the expert tab is tinted; OnExpertClick does
        // the reverse.
        NormalBackGround.color = BGPreColor;
        NormalLabel.color = LabelPreColor;
        ExpertBackGround.color = ChangeColor;
        ExpertLabel.color = ChangeColor;
    }

    void  OnExpertClick(GameObject button) 
    {
        Debug.Log("click expert button");
        state = StageType.Elite;
        ShowBattleList();
        NormalBackGround.color = ChangeColor;
        NormalLabel.color = ChangeColor;
        ExpertBackGround.color = BGPreColor;
        ExpertLabel.color = LabelPreColor;
    }
}
