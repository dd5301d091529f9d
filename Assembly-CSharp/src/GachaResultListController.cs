using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.Gacha;

/// <summary>
/// The popup listing what a draw (the GachaRes it is shown with) gave; the close button closes it.
/// </summary>
public class GachaResultListController : UIView
{
	public UIListBase resultList;
	public UIButton closeBtn;

	protected override void Awake()
	{
		base.Awake();
		EventDelegate.Add(closeBtn.onClick, () => Singleton<UIManager>.Instance.Close(this));
		// A popup of the gacha screen: hidden until the screen pops it up.
		gameObject.SetActive(IsOpened);
	}

	protected override void OnShow(object info)
	{
		List<GachaResultListItemRenderer.GachaResultData> list = new List<GachaResultListItemRenderer.GachaResultData>();
		GachaRes res = info as GachaRes;
		if (res != null && res.gachaResultList != null)
		{
			foreach (GachaResult result in res.gachaResultList)
			{
				bool card = result.type == GachaType.Card;
				CARD_DATA row = card ? ConstDataUtil.GetRowData<CARD_DATA>(ConstDataTables.CARD_DATA, result.id) : null;
				list.Add(new GachaResultListItemRenderer.GachaResultData
				{
					ItemType = card ? REWARD_ICON_TYPE.Card : REWARD_ICON_TYPE.Item,
					ItemID = result.id,
					ItemTextureID = row != null ? row.n_TEXTURES : 0,
				});
			}
		}
		resultList.DataProvider = list;
	}
}
