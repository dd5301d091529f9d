/*
 * Draws one entry of the branch list from a BranchData and handles clicks on it. Redraw looks up
 * the BRANCH table row by m_BranchID and then the CARD_DATA row for that branch's card; if the
 * data or either lookup is missing, the entry keeps whatever it last showed. A click on an open
 * branch is passed up the hierarchy by message name to BranchPanelController.OnBranchInfoClick,
 * while a revealed but closed branch only shows a message box. Lock dimming goes through a
 * ColorController that is added to the same GameObject on first use.
 */
using UnityEngine;
using DivinaMProtocol.GameData;
using Galnevia.Core;
using Galnevia.Common;
using DNM.Core.NGUI;
using DivinaMProtocol.Common;

public class BranchItemRenderer : AbstractSelectorItemRenderer
{
    public UILabel cardName;
    public DNMIcon cardIcon;
    public UISprite spriteMagicField;
    public UISprite spriteIntensity;
    public UISprite spriteActiveSkill;
	public GameObject labelQuestionMark;
	public UISprite lockIcon;
	public UISprite clearIcon;
	/// <summary>
	/// Created lazily by ShowLockColor and null until that method first runs.
	/// </summary>
	private ColorController colorController = null;

    protected override void Awake()
    {
        UIEventListener.Get(gameObject).onClick += OnInfoClick;
        base.Awake();
    }

    public void OnInfoClick(GameObject go)
    {
        BranchData branch = data as BranchData;
        if (branch == null)
        {
            Debug.Log("Branch Data not found");
            return;
        }

        // Negative progress fails both tests, so a click on an entry drawn with the question mark
        // does nothing.
        if (branch.m_Progress >= 0 && branch.m_BranchOpenStatus)
        {
            SendMessageUpwards("OnBranchInfoClick", branch);
            Debug.Log("Branch Item click");
        }
        else if (branch.m_Progress >= 0 && !branch.m_BranchOpenStatus)
        {
            DNMTools.ShowMessage(new MessageBoxShower(ConstDataUtil.GetUIText(1175)));
        }
    }

    protected override void Redraw()
    {
        BranchData branchData = data as BranchData;
        if (branchData == null) { return; }

        BRANCH rowBranch = ConstDataUtil.GetRowData<BRANCH>(ConstDataTables.BRANCH, branchData.m_BranchID);
        if (rowBranch == null) { return; }

        CARD_DATA cardData = ConstDataUtil.GetRowData<CARD_DATA>(ConstDataTables.CARD_DATA, ConstDataUtil.FullToHalf(rowBranch.n_CARD_ID));
        if (cardData == null) { return; }

		// The clear icon is switched off first and set again only by the final check below, so a
		// reused renderer does not keep a previous entry's icon.
		NGUITools.SetActive (this.clearIcon.gameObject, false);
		// Progress -1 hides the card: it shows the question mark and generic text, with no lock
		// icon and normal colors.
		if (branchData.m_Progress == -1)
		{
            NGUITools.SetActive(lockIcon.gameObject, false);
			NGUITools.SetActive(labelQuestionMark.gameObject, true);
            NGUITools.SetActive(cardIcon.gameObject, false, false);
            this.cardName.text = ConstDataUtil.GetUIText(981);
			ShowLockColor(false);
		}
		else
		{
			NGUITools.SetActive(labelQuestionMark.gameObject, false);
			NGUITools.SetActive(cardIcon.gameObject, true, false);
			cardIcon.UpdateValue(rowBranch.n_CARD_ID, rowBranch.n_TEXTURES);
			this.cardName.text = ConstDataUtil.GetCardName(rowBranch.n_CARD_ID);
			NGUITools.SetActive(lockIcon.gameObject, !branchData.m_BranchOpenStatus);
			ShowLockColor(!branchData.m_BranchOpenStatus);
		}

		this.spriteIntensity.spriteName = ConstDataUtil.GetIntensityIconNameWithBG(cardData.n_INTENSITY);
		this.spriteActiveSkill.spriteName = ConstDataUtil.GetClassIconName((DivinaMProtocol.RoleType)(byte)cardData.n_ROLE_TYPE, cardData.n_MAGICAREA);
		this.spriteMagicField.spriteName = ConstDataUtil.GetClassMagicIconName(cardData.n_MAGICAREA);
        // The icon shows only when progress equals the branch's last stage and the branch is open;
        // e.g. if n_STAGE_END converts to 105, m_Progress 105 shows it and 104 does not.
        NGUITools.SetActive(clearIcon.gameObject, (ConstDataUtil.FullToHalf(rowBranch.n_STAGE_END) == branchData.m_Progress) && branchData.m_BranchOpenStatus);
    }
    /// <summary>
    /// True tints the whole entry 30% gray and makes the lock icon half-transparent; false resets
    /// the controller's colors but leaves the lock icon's color as it is.
    /// </summary>
    public void ShowLockColor(bool show)
    {
        if (colorController == null)
        {
            colorController = gameObject.AddComponent<ColorController>();
        }
        if (colorController != null)
        {
            if (show)
            {
                colorController.ChangeColor(new Color(0.3f, 0.3f, 0.3f, 1));
                lockIcon.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            }
            else
            {
                colorController.ResetColor();
            }
        }
    }
}
