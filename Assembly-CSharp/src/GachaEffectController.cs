using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.Gacha;
using Galnevia.Common;
using UnityEngine;

/// <summary>
/// The draw effect: Show takes the GachaRes and ends (calling back, then hiding) once the effect has
/// played. Gallery fragments won as a bonus are added to the counts backed up before the draw.
/// </summary>
public class GachaEffectController : UIView
{
	private const float EFFECT_TIME = 1.5f;

	private readonly Dictionary<int, int> fragments = new Dictionary<int, int>();
	private float endTime;

	public GachaRes CurrentGachaRes { get; private set; }

	public void BackupGalleryFragment()
	{
		fragments.Clear();
		foreach (DataRow row in ConstDataReader.Instance.GetTable("CARD_DATA"))
		{
			int id = ((CARD_DATA)row).n_ID;
			fragments[id] = ModuleBase<GalleryModule>.Instance.GetFragmentByGalleryID(id);
		}
	}

	protected override void OnShow(object info)
	{
		CurrentGachaRes = info as GachaRes;
		endTime = Time.time + EFFECT_TIME;
		if (CurrentGachaRes == null || CurrentGachaRes.gachaResultList == null)
			return;
		foreach (GachaResult result in CurrentGachaRes.gachaResultList)
		{
			int id = ConstDataUtil.FullToHalf(result.bonusID);
			if (result.bonusType == GachaBonusType.GalleryFragment && fragments.ContainsKey(id))
				ModuleBase<GalleryModule>.Instance.UpdateCardFragment(id, fragments[id] += result.bonusNum);
		}
	}

	public override bool CheckCreated()
	{
		return base.CheckCreated() && Time.time >= endTime;
	}

	protected override void OnShowLater()
	{
		Hide(false);
	}
}
