/*
 * Shows a label whose text, once its printed width passes ScrollLimit, loops without end between a
 * fade-in at NonScrollPos and a delayed slide off to the left. Shorter text just sits at
 * NonScrollPos. Setting Text only flags the change and invalidates, and Redraw applies it. The two
 * end handlers start each other through the tweens' onFinished callbacks. currentTweener is
 * disabled before each new tween, so only one tween drives the label.
 */
using UnityEngine;

public class ScrollingText : UIComponent
{
	public UIPanel clippanel;
	public UILabel scrolingLabel;
	
	public float TimePerText = 0.5f;
	public float ScrollLimit = 500f;
	public Vector3 NonScrollPos = new Vector3(-280, 0, 0);
	public float Delay = 1.0f;
	
	private Vector3 OriginalPos;
	private bool isUpdateItem = false; 

	private string scrolingText;
	public string Text
	{
		get
		{
			return scrolingText;
		}
		set	
		{
			scrolingText = value;
			isUpdateItem = true;
			Invalidate(false);
		}
	}
	
	UITweener currentTweener;
	protected override void Initialize()
	{
		scrolingLabel.text = string.Empty;
		// OriginalPos is captured once here and is the base that HideText measures the slide
		// target from.
		OriginalPos = new Vector3(scrolingLabel.transform.localPosition.x, scrolingLabel.transform.localPosition.y, scrolingLabel.transform.localPosition.z); 	
	}
	
	protected override void Redraw()
	{
		// The flag makes Redraw apply text and restart the loop only after Text was set, not on
		// every invalidate.
		if (isUpdateItem)
		{
            isUpdateItem = false;
			scrolingLabel.text = scrolingText;
			if(scrolingLabel.printedSize.x > ScrollLimit)
			{
				scrolingLabel.transform.localPosition = NonScrollPos;
				ShowTextEndHandler();
			}
			else
			{
				if(currentTweener != null)
				{
					currentTweener.enabled = false;	
				}
				scrolingLabel.transform.localPosition = NonScrollPos;
			}
		}
	}		

	void HideTextEndHandler()
	{
		ShowText(ShowTextEndHandler);
	}
	
	void ShowTextEndHandler()
	{
		HideText(HideTextEndHandler);
	}
	
	void HideText(EventDelegate.Callback callback)
	{	
		if(currentTweener != null)
		{
			currentTweener.enabled = false;	
		}
		// Duration grows with text length, and the target lies one printed width plus the clip
		// width left of OriginalPos. For example, 40 characters at 0.5 give 20 s, and width 600
		// with clip width 500 from x 0 gives x -1100.
		float tweenTime = TimePerText * scrolingText.Length;
		Vector3 nPos = new Vector3(OriginalPos.x - (scrolingLabel.printedSize.x + clippanel.finalClipRegion.z), OriginalPos.y, OriginalPos.z);
		TweenPosition cTween = TweenPosition.Begin(scrolingLabel.gameObject, tweenTime, nPos);
		cTween.from = NonScrollPos;
		cTween.delay = Delay;
		// Sampling at 0 puts the label at NonScrollPos at once, so it waits there during Delay.
		cTween.Sample(0, false);
		EventDelegate.Set(cTween.onFinished, callback);
		currentTweener = cTween;
	}
	
	void ShowText(EventDelegate.Callback callback)
	{
		if(currentTweener != null)
		{
			currentTweener.enabled = false; 	
		}
		scrolingLabel.transform.localPosition = NonScrollPos;
		TweenAlpha cTween = TweenAlpha.Begin(scrolingLabel.gameObject, 0.5f, 1);
		cTween.from = 0;
		cTween.Sample(0, false);
		EventDelegate.Set(cTween.onFinished, callback);
		currentTweener = cTween;
	}	
	protected override void Destroy()
	{
	}
}
