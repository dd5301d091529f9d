/*
 * Draws one stage row of a branch and handles clicks on it. Redraw reads a BranchStageItem, fills
 * in the narrative, the name and the action-point cost, and then styles the row by
 * BranchModule.ReviewStory. In review mode rows are dimmed and a story-review mark is filled for
 * replayable stages; otherwise the mark is hidden and only locked rows are dimmed. The mark is a
 * prefab child created once in Awake, and the ColorController is added on first use by
 * ShowLockColor, which ShowStoryReview relies on.
 */
using UnityEngine;
using DNM;
using UnityEngine.UI;
using DhDefines;
using Galnevia.Module;
using Galnevia.Common;
using DivinaMProtocol.GameData;
using DNM.Core.NGUI;
using DivinaMProtocol.Common;
using Galnevia.Core;

public class BranchStageItemRenderer : AbstractSelectorItemRenderer
{
    public GameObject infoGroup;
    public UISprite lockIcon;
    public UILabel narrative;
    public UILabel name;
    public UILabel apNumber;

	private StoryReview storyReview = null;
	private ColorController colorController = null;
	/// <summary>
	/// Used only in the click log.
	/// </summary>
	private int StageID;

    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(gameObject).onClick += OnInfoClick;
		// If the prefab is not found, storyReview stays null and ShowStoryReview returns at once.
		GameObject storyReviewMark = Resources.Load ("Comic/StoryReviewMark") as GameObject;
		if (storyReviewMark != null)
		{
			GameObject storyReviewMarkObj = NGUITools.AddChild(gameObject, storyReviewMark);
			if (storyReviewMarkObj != null)
			{
				storyReview = storyReviewMarkObj.GetComponent<StoryReview>();
				if (infoGroup != null && storyReview != null)
				{
					storyReview.transform.localPosition = transform.localPosition;
					storyReview.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
					storyReview.gameObject.SetActive(false);
				}
			}
		}
    }

    protected override void Redraw()
    {
		BranchStageItem itemData = data as BranchStageItem;
		if (itemData == null) { return; }

		StageID = itemData.StageID;

		// rowStage can be null; it is used only for the AP cost, which is then left unchanged.
		STAGE rowStage = ConstDataUtil.GetRowData<STAGE>(ConstDataTables.STAGE, ConstDataUtil.FullToHalf(itemData.StageID));

        if (infoGroup != null && lockIcon != null)
        {
            NGUITools.SetActive(infoGroup.gameObject, true);
            NGUITools.SetActive(lockIcon.gameObject, !itemData.Opened);
        }

        if (narrative != null)
        {
            narrative.text = DramaModule.FormatDramaText(ConstDataUtil.GetStageNarrativeName(itemData.StageID));
            NGUITools.SetActive(narrative.gameObject, true);
        }

        if (name != null)
        {
            name.text = DramaModule.FormatDramaText(ConstDataUtil.GetStageName(itemData.StageID));
            NGUITools.SetActive(name.gameObject, true);
        }

        if (apNumber != null && rowStage != null)
        {
            apNumber.text = rowStage.n_COST.ToString();
            NGUITools.SetActive(apNumber.gameObject, true);
        }

		// In normal mode ShowStoryReview first darkens the row and hides the mark, and then
		// ShowLockColor(!Opened) sets the final colors, so an opened row ends up undimmed.
		if (ModuleBase<BranchModule>.Instance.ReviewStory)
		{
			ShowStoryReview(itemData.StageID, itemData.AllowReplayMode, true);
		}
		else
		{
			ShowStoryReview(itemData.StageID, false, false);
			ShowLockColor(!itemData.Opened);
		}
    }

    public void OnInfoClick(GameObject go)
    {
        if (listView != null)
        {
			BranchStageItem itemData = data as BranchStageItem;
			if (itemData != null)
			{
				// Clicks are ignored in review mode and on locked rows;
				// BranchStagePanelController.OnClickStageList repeats the same test.
				if (itemData.Opened == true &&
					ModuleBase<BranchModule>.Instance.ReviewStory == false)
				{
					listView.SelectedIndex = this.DataIndex;
					listView.DispatchItemClick(this.data);
					Debug.Log("OnStageItemClick : " + StageID.ToString());
				}
			}
        }
    }

        //StoryReview
	public void ShowStoryReview(int nStageID, bool opened, bool show)
	{
		if (storyReview == null || nStageID <= 0) { return; }

		storyReview.ResetData();

		// This call also creates colorController when needed, and the ChangeColor call below
		// depends on that.
		ShowLockColor(!opened);

		// Review mode dims the row whatever its open state. E.g. with opened true,
		// ShowLockColor(false) restores the label alpha, then the row is darkened again and the
		// mark gets the stage id.
		if (show == true)
		{
			colorController.ChangeColor(new Color(0.3f,0.3f,0.3f,1));
			lockIcon.color = new Color(0.5f,0.5f,0.5f,0.5f);

			if (opened == true)
			{
				storyReview.SetData(ConstDataUtil.FullToHalf(nStageID));
			}
			else
			{
				storyReview.gameObject.SetActive(false);
			}
		}
		else
		{
			storyReview.gameObject.SetActive(false);
		}
	}

	public void ShowLockColor(bool show)
	{
		if(colorController == null)
		{
			colorController = gameObject.AddComponent<ColorController>();
		}

		if (colorController != null)
		{
            // Locked rows get a 30% gray tint, a half-transparent lock icon and labels at 5%
            // alpha; unlocked rows get the controller colors and full-alpha labels back.
            if (show == true)
            {
				colorController.ChangeColor(new Color(0.3f,0.3f,0.3f,1));
				lockIcon.color = new Color(0.5f,0.5f,0.5f,0.5f);
                narrative.color = new Color(1, 1, 1, 0.05f);
                name.color = new Color(1, 1, 1, 0.05f);
            }
            else
            {
                colorController.ResetColor();
                narrative.color = new Color(1, 1, 1, 1);
                name.color = new Color(1, 1, 1, 1);
            }
		}
	}
}
