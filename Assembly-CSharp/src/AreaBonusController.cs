/*
 * Shows the current area's bonus icons on the attached sprite. PlayBonus stores the list and shows
 * the object: a single bonus gets one fixed icon, while several start a loop. In the loop,
 * PlayNext shows the next icon and runs showEffect, and the effect's end handler calls PlayNext
 * again. Holding a press shows a tooltip for the stored list. Disabling the object stops the
 * effect and hides it.
 */
using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using UnityEngine;

public class AreaBonusController : MonoBehaviour
{
	public UISprite mainIcon;
	public TweenEffect showEffect;
	
	private int index;
	private List<BonusAreaData> bonusList;
	
	public void OnPress (bool isPress) 
	{
		if (isPress)
		{
			TooltipBase<List<BonusAreaData>>.Show(gameObject, bonusList);
		}
		else
		{
			TooltipBase<List<BonusAreaData>>.Hide(false);
		}
	}
	
	private void OnDisable()
	{
		StopBonus();
	}
	
	public void StopBonus()
	{
		showEffect.Stop ();
		NGUITools.SetActive(gameObject, false);
	}
	
	public void PlayBonus(List<BonusAreaData> bonusList)
	{
		this.bonusList = bonusList;
		if (bonusList.Count > 0)
		{
			NGUITools.SetActive(gameObject, true);
			// A single bonus gets a static icon, and showEffect is never started for it.
			if (bonusList.Count == 1)
			{
				mainIcon.spriteName = GetSpriteName((BonusMapType)(bonusList[0].m_iBonusType));
				mainIcon.MakePixelPerfect();
			}
			else
			{
				// Starting at -1 makes PlayNext's first increment land on entry 0.
				index = -1;
				PlayNext();
			}
		}
	}
	
	private void PlayNext()
	{
		index ++;
		if (index >= bonusList.Count)
		{
			index = 0;
		}
		
		BonusAreaData bonusKind = bonusList[index];
		mainIcon.spriteName = GetSpriteName((BonusMapType)(bonusKind.m_iBonusType));
		mainIcon.MakePixelPerfect();
		
		// Trigger effect to tween in effect.
		showEffect.Execute(ShowEffectEndHandler);
	}
	
	private void ShowEffectEndHandler(IOperation op)
	{
		if (bonusList.Count > 1)
		{
			PlayNext();
		}
	}
	
	private string GetSpriteName(BonusMapType type)
	{
		// Bonus types without a case fall through with an empty sprite name.
		string spriteName = string.Empty;
		switch (type)
		{
		case BonusMapType.BONUS_NORMAL_DROP_ITEM:
			spriteName = "U_MAIN_FUN_04";
			break;
		case BonusMapType.BONUS_HIGH_DROP_ITEM:
			
			spriteName = "U_MAIN_FUN_05";
			break;
		case BonusMapType.BONUS_NORMAL_EXP:
			spriteName = "U_MAIN_FUN_02";
			break;
		case BonusMapType.BONUS_HIGH_EXP:
			spriteName = "U_MAIN_FUN_03";
			break;
		}
		return spriteName;
	}
}
