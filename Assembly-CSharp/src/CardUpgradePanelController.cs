using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using UnityEngine;

/// <summary>
/// The fusion screen (UIName.CardFusion): the card chosen in the card list gains the experience of
/// the material cards picked in the card list's FusionMaterial mode, for gold. Materials of a high
/// intensity raise the HighLevelCardWarning first.
/// </summary>
public class CardUpgradePanelController : UIViewContainer
{
	private const int TEXT_TITLE = 559;

	public CardPropertiesController TargetView;
	public DNMIcon[] iconFertilizers;
	public UISprite[] fertilizerSlots;
	public UIButton MaterialBtn;
	public UIButton UpgradeBtn;
	public DNMText GoldField;
	public DNMText ExpField;
	public DivinaMProtocol.HighLevelCardWarning WarningView;

	private CardItem target;
	private List<CardItem> materials = new List<CardItem>();

	public override string Title
	{
		get { return ConstDataUtil.GetUIText(TEXT_TITLE); }
	}

	protected override void Awake()
	{
		UIEventListener.Get(MaterialBtn.gameObject).onClick += MaterialClickHandler;
		UIEventListener.Get(UpgradeBtn.gameObject).onClick += CardUpgrade;
		WarningView.upgradeController = this;
		ModuleBase<CardModule>.Instance.OnCardFusionComplete += FusionCompleteHandler;
		base.Awake();
	}

	protected override void OnDestroy()
	{
		ModuleBase<CardModule>.Instance.OnCardFusionComplete -= FusionCompleteHandler;
		base.OnDestroy();
	}

	/// <summary>
	/// A card from the card list becomes the target; the cards back from the material list become
	/// the materials (an empty array clears them).
	/// </summary>
	protected override void OnShow(object info)
	{
		CardItem card = info as CardItem;
		CardItem[] picked = info as CardItem[];
		if (card != null)
		{
			target = card;
			materials.Clear();
		}
		else if (picked != null)
		{
			materials = new List<CardItem>(picked);
			materials.Remove(target);
		}
		UpdateInfo();
	}

	private void UpdateInfo()
	{
		int gold = 0;
		int exp = 0;
		foreach (CardItem card in materials)
		{
			gold += card.FusionCost;
			exp += card.FusionExp;
		}
		TargetView.CurrentCardItem = target;
		TargetView.Invalidate(true);
		UpdateFertilizers(iconFertilizers, fertilizerSlots, materials.ToArray());
		GoldField.UpdateText(gold);
		ExpField.UpdateText(exp);
	}

	private void MaterialClickHandler(GameObject go)
	{
		CardPanelOption option = new CardPanelOption();
		option.Type = CardListType.FusionMaterial;
		option.MaxSelectedNum = CardCommonData.UpgradeLimit;
		option.ExcludeList = new List<long> { target.UniqueID };
		option.SelectedList = materials.ConvertAll(card => card.UniqueID);
		option.CheckLock = true;
		option.CheckParty = true;
		option.CheckAgent = true;
		option.CheckCheer = true;
		option.CheckBeCheer = true;
		Singleton<UIManager>.Instance.OpenNextPage(UIName.CardList, option);
	}

	/// <summary>
	/// The upgrade button (go set) warns first when a material reaches intensity variable 179; the
	/// warning's confirm calls again with null and the fusion goes out.
	/// </summary>
	public void CardUpgrade(GameObject go)
	{
		if (target == null || materials.Count == 0)
			return;
		int boundary = ConstDataUtil.GetIVariable(HighLevelCardOrItemWarningPanelController.WarningIntensityThresoldID);
		if (go != null && materials.Exists(card => card.Data.n_INTENSITY >= boundary))
		{
			Singleton<UIManager>.Instance.Popup(WarningView, materials, false, false, false);
			return;
		}
		ModuleBase<CardModule>.Instance.CommandUpgrade(target, materials);
	}

	private void FusionCompleteHandler(bool success, float multiply)
	{
		if (success)
			materials.Clear();
		UpdateInfo();
	}

	/// <summary>
	/// Shows the cards in the icons; slots past the cards are hidden.
	/// </summary>
	public void UpdateFertilizers(DNMIcon[] icons, UISprite[] slots, CardItem[] cards)
	{
		for (int i = 0; i < icons.Length; i++)
		{
			if (i < cards.Length)
				icons[i].UpdateValue(cards[i]);
			else
				icons[i].Clean();
		}
		for (int i = 0; i < slots.Length; i++)
			NGUITools.SetActive(slots[i].gameObject, i < cards.Length);
	}
}
