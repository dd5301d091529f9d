using System;
using DivinaMProtocol.Common;

/// <summary>
/// The gacha screen's preview: Data is a card id whose model GachaActorRender loads;
/// LoadCompleteEvent fires when it has loaded.
/// </summary>
public class GachaPreviewController : UIComponent
{
	private object data;

	public event Action LoadCompleteEvent;

	public object Data
	{
		get { return data; }
		set
		{
			data = value;
			Invalidate(false);
		}
	}

	public void ShowActor()
	{
		Singleton<GachaActorRender>.Instance.gameObject.SetActive(true);
	}

	public void HideActor()
	{
		Singleton<GachaActorRender>.Instance.gameObject.SetActive(false);
	}

	protected override void Redraw()
	{
		Actor3DLoader loader = Singleton<GachaActorRender>.Instance.loader;
		CARD_DATA row = data is int ? ConstDataUtil.GetRowData<CARD_DATA>(ConstDataTables.CARD_DATA, (int)data) : null;
		if (row == null)
		{
			loader.Unload();
			return;
		}
		loader.Load(new CardItem(new CardInfo { m_iCardID = (int)data }, row), true, actor =>
		{
			if (LoadCompleteEvent != null)
				LoadCompleteEvent();
		});
	}
}
