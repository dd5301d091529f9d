/*
 * Execute flattens Settings into steps: a Parallel setting becomes one step and a Sequence setting
 * one step per tweener. NextStep starts the tweeners of each step, and Update advances once no
 * Once tweener of the current step is active. The stored callback runs once after the last step,
 * while Stop ends the run without it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays its tween settings one after another: a Parallel setting plays all its tweeners together,
/// a Sequence setting plays them one at a time. A step ends when its Once tweeners have stopped.
/// </summary>
public class TweenEffect : MonoBehaviour, IOperation
{
	public enum TweenType
	{
		Parallel,
		Sequence,
	}

	[Serializable]
	public class TweenSetting
	{
		public TweenType Type;
		public List<UITweener> TweenerList = new List<UITweener>();
	}

	public List<TweenSetting> Settings = new List<TweenSetting>();

	private List<List<UITweener>> steps;
	private int step;
	private Action<IOperation> onComplete;

	public bool IsRunning { get; private set; }

	public void AddTweenSetting(TweenSetting setting)
	{
		Settings.Add(setting);
	}

	public void Execute(Action<IOperation> onComplete = null)
	{
		this.onComplete = onComplete;
		steps = new List<List<UITweener>>();
		foreach (TweenSetting setting in Settings)
		{
			if (setting.Type == TweenType.Parallel)
			{
				// The step is the setting's own list, not a copy.
				steps.Add(setting.TweenerList);
			}
			else
			{
				setting.TweenerList.ForEach(tweener => steps.Add(new List<UITweener> { tweener }));
			}
		}
		// Starts at -1 because NextStep pre-increments to reach step 0.
		step = -1;
		IsRunning = true;
		NextStep();
	}

	private void NextStep()
	{
		while (++step < steps.Count)
		{
			foreach (UITweener tweener in steps[step])
			{
				tweener.ResetToBeginning();
				tweener.PlayForward();
			}
			// A step with no active Once tweener is passed over in the same call. A step holding
			// only Loop tweeners moves straight on while those keep playing.
			if (IsStepPlaying())
			{
				return;
			}
		}
		IsRunning = false;
		// The callback is cleared before it is called, so a callback that calls Execute again
		// keeps its new callback.
		Action<IOperation> done = onComplete;
		onComplete = null;
		if (done != null)
		{
			done(this);
		}
	}

	private bool IsStepPlaying()
	{
		return steps[step].Exists(tweener => tweener.style == UITweener.Style.Once && NGUITools.GetActive(tweener));
	}

	private void Update()
	{
		if (IsRunning && !IsStepPlaying())
		{
			NextStep();
		}
	}

	public void Stop()
	{
		if (!IsRunning)
		{
			return;
		}
		IsRunning = false;
		onComplete = null;
		// Only the current step's tweeners are disabled, and the dropped callback never runs.
		steps[step].ForEach(tweener => tweener.enabled = false);
	}

	public void MoveToFirst()
	{
		for (int i = Settings.Count - 1; i >= 0; i--)
		{
			Settings[i].TweenerList.ForEach(tweener => tweener.ResetToBeginning());
		}
	}

	public void MoveToEnd()
	{
		Settings.ForEach(setting => setting.TweenerList.ForEach(tweener => tweener.Sample(1f, true)));
	}
}
