/*
 * Runs the stage screen of one branch. Show turns review mode off, takes the BranchData passed in
 * or falls back to BranchModule.LastUsedBranchData, and then looks up the BRANCH row, builds the
 * stage rows and loads the 3D actor for the branch card. The story-review button toggles
 * BranchModule.ReviewStory and rebuilds the rows, which read that flag when they redraw. A click
 * on an opened stage outside review mode checks action points and opens the ComradeList page with
 * a battle setup; tapping the actor sprite cycles its animation.
 */
using UnityEngine;
using Galnevia.Module;
using DivinaMProtocol.GameData;
using System;
using Galnevia.Common;
using System.Collections.Generic;
using DNM.Core.NGUI;
using DivinaMProtocol.Common;
using Galnevia.Core;
using DNM;

public class BranchStagePanelController : UIViewContainer
{
    private const int MAX_ACTIONS = 4;

    public GameObject actorPortraitPoint;
    public Actor3DLoader actorLoader;
    public UIButton storyReviewButton;
    public UIItemList branchStageListView = null;
    public UILabel infoBrief = null;
    public UILabel actorName = null;
    public UISprite spriteActorAction = null;

    /// <summary>
    /// Index into actions of the animation the next tap plays, kept in 0..MAX_ACTIONS-1.
    /// </summary>
    private int currentAction = 0;
    private ActorAnimation[] actions =
    {
        ActorAnimation.ATK, 
        ActorAnimation.CRI,
        ActorAnimation.SKL0,
        ActorAnimation.SKL1
    };

    private BranchData branchData;
    private BRANCH branch;
    private CardItem cardItem;

	private bool storyReview = false;

    public override string Title
    {
        get { return ConstDataUtil.GetUIText(1212); }
    }

    protected override void Awake()
    {
        base.Awake();

        EventDelegate.Add(storyReviewButton.onClick, OnStoryReviewButtonClick);

        UIEventListener.Get(spriteActorAction.gameObject).onClick += ChangeActionHandler;
        branchStageListView.ItemClickEvent += OnClickStageList;
    }

    public override void Show(object data, Action<UIView> callback, bool useTransition)
	{
		// Each opening starts outside review mode, so a toggle left on from an earlier visit does
		// not carry over.
		ModuleBase<BranchModule>.Instance.ReviewStory = false;

		branchData = data as BranchData;
		if (this.branchData == null)
		{
			this.branchData = ModuleBase<BranchModule>.Instance.LastUsedBranchData as BranchData;
		}
		
        OnBranchDataUpdated();

        base.Show(data, callback, useTransition);
	}

    private void OnBranchDataUpdated()
    {
        if (this.branchData == null)
        {
            Debug.LogError("Branch Data Not Ready!!!");
            return;
        }
		
        this.branch = ConstDataReader.Instance.GetRow<BRANCH>("BRANCH", branchData.m_BranchID);
        if (branch == null)
        {
            Debug.Log("Branch Const data not found");
            return;
        }
		
		// The review button appears once progress reaches the first stage; e.g. if n_STAGE_BEGIN
		// converts to 101, m_Progress must be at least 101.
		NGUITools.SetActive(this.storyReviewButton.gameObject, ConstDataUtil.FullToHalf(branch.n_STAGE_BEGIN) <= this.branchData.m_Progress);

        this.actorName.text = ConstDataUtil.GetCardName(branch.n_CARD_ID);
        this.infoBrief.text = ConstDataUtil.GetCardBranchTip(this.branch.n_CARD_ID);

        this.branchStageListView.DataProvider = GetBranchStageItemData(branchData.m_BranchID);
        this.branchStageListView.Invalidate(true);
        this.branchStageListView.Refresh(true);

        CardInfo cardInfo = new CardInfo();
        CARD_DATA data = ConstDataUtil.GetRowData<CARD_DATA>(this.branch.n_CARD_ID).ShallowCopy() as CARD_DATA;
        // The card texture is replaced by the branch's n_TEXTURES before the CardItem is built, so
        // the actor loads with that value.
        data.n_TEXTURES = branch.n_TEXTURES;
        this.cardItem = new CardItem(cardInfo, data);

        UpdateInfo(cardItem);
    }

    /// <summary>
    /// With updateActor false, the only form used here, the actor is fully loaded; true only
    /// updates the grade, and only when the card's texture value is -1.
    /// </summary>
    private void UpdateInfo(CardItem cardData, bool updateActor = false)
    {
        if (cardData != null)
        {
            if (updateActor)
            {
                if (cardData.Data.n_TEXTURES == -1)
                {
                    this.actorLoader.Content.Grade = cardData.Rare;
                }
            }
            else
            {
                actorLoader.Load(cardData, true);
            }
        }
    }

    private void ChangeActionHandler(GameObject go)
    {
        Debug.Log(actions[currentAction]);
        // Plays the current action and then advances; e.g. at index 3 SKL1 plays, the index goes
        // to 4 and wraps to 0, so the next tap plays ATK.
        actorLoader.CurrentAnimate = actions[currentAction];
        currentAction++;

        if (currentAction >= MAX_ACTIONS)
        {
            currentAction = 0;
        }
    }

	private void OnStoryReviewButtonClick()
	{
		if (branchData == null)
		{
			branchData = ModuleBase<BranchModule>.Instance.LastUsedBranchData as BranchData;
		}

		// Rows read ReviewStory while they redraw, so the list is rebuilt after the toggle to
		// restyle them.
		ModuleBase<BranchModule>.Instance.ReviewStory = !ModuleBase<BranchModule>.Instance.ReviewStory;

		this.branchStageListView.DataProvider = GetBranchStageItemData(branchData.m_BranchID);
		this.branchStageListView.Invalidate(true);
		this.branchStageListView.Refresh(true);
	}

	private void OnClickStageList(object obj)
	{
		BranchStageItem stageItem = obj as BranchStageItem;
		if (stageItem != null)
		{
			if (stageItem.Opened == true &&
				ModuleBase<BranchModule>.Instance.ReviewStory == false)
			{
				StageItem sItem = ModuleBase<WorldModule>.Instance.FindStageByID(stageItem.StageID);
				// If the action-point check fails, the click stops here and no page opens.
				if (!DNMTools.CheckActionPointBeforeClickStage(sItem.CalculateCost()))
				{
					return;
				}

		        BattlePrepareInfo cardGetInfo = new BattlePrepareInfo();
		        // The setup takes the Clone of the selected party, the stage found by id and the
		        // BRANCH battle type.
		        cardGetInfo.party = ModuleBase<PartyModule>.Instance.SelectedParty.Clone(PartyType.Common);
		        cardGetInfo.stage = sItem;
				cardGetInfo.type = BattleType.BRANCH;
		        Singleton<UIManager>.Instance.OpenNextPage(UIName.ComradeList, cardGetInfo);
			}
		}
	}

    private List<BranchStageItem> GetBranchStageItemData(int branchID)
    {
        List<BranchStageItem> outList = new List<BranchStageItem>();
        if (this.branch != null)
        {
            // Builds one row per stage id from begin to end inclusive. The first stage is always
            // open, later ones are open up to one past progress, and replay is allowed up to
            // progress; e.g. begin 101, end 105 and progress 102 give 101–103 open, 101–102
            // replayable and 104–105 locked. Without a branch row the list is empty.
            for (int i = ConstDataUtil.FullToHalf(branch.n_STAGE_BEGIN); i <= ConstDataUtil.FullToHalf(branch.n_STAGE_END); i++)
            {
                BranchStageItem item = new BranchStageItem(i);
                if (i == ConstDataUtil.FullToHalf(branch.n_STAGE_BEGIN))
                {
                    item.Opened = true;
                }
                else
                {
                    item.Opened = (i <= (branchData.m_Progress + 1));
                }

				item.AllowReplayMode = i <= branchData.m_Progress;

                outList.Add(item);
            }
        }
        return outList;
    }
}
