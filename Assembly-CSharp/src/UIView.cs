using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A view the UIManager shows and hides. Show activates it and calls OnShow at once, then OnShowLater
/// once CheckCreated holds, then the callback. Hide calls OnHide, runs the hide effect if any, then
/// calls OnHideLater, deactivates the view and calls the callback.
/// </summary>
public class UIView : UIComponent
{
	/// <summary>
	/// Counts the Show and Hide calls; a later call drops the pending end of an earlier one.
	/// </summary>
	private int transition;
	private bool transiting;

	public TweenEffect HideEffect { get; set; }

	public bool IsOpened { get; private set; }

	public virtual bool IsTransiting { get { return transiting; } }

	/// <summary>
	/// The view's panel (a view root always has one).
	/// </summary>
	public UIPanel Panel
	{
		get
		{
			UIPanel panel = GetComponent<UIPanel>();
			return panel != null ? panel : gameObject.AddComponent<UIPanel>();
		}
	}

	/// <summary>
	/// Hides the view through its panel's alpha, keeping it active.
	/// </summary>
	public bool IsVisible
	{
		get { return Panel.alpha > 0f; }
		set { Panel.alpha = value ? 1f : 0f; }
	}

	public virtual bool CheckCreated()
	{
		return true;
	}

	public virtual void Show(object data = null, Action<UIView> callback = null, bool useTransition = true)
	{
		int id = ++transition;
		IsOpened = true;
		transiting = true;
		gameObject.SetActive(true);
		OnShow(data);
		StartCoroutine(EndShow(id, callback));
	}

	private IEnumerator EndShow(int id, Action<UIView> callback)
	{
		while (id == transition && !CheckCreated())
		{
			yield return null;
		}
		if (id != transition)
		{
			yield break;
		}
		transiting = false;
		OnShowLater();
		if (callback != null)
		{
			callback(this);
		}
	}

	public virtual void Hide(bool useTransition = true, Action<UIView> callback = null)
	{
		int id = ++transition;
		IsOpened = false;
		transiting = true;
		OnHide();
		if (useTransition && HideEffect != null && gameObject.activeInHierarchy)
		{
			HideEffect.Execute(op => EndHide(id, callback));
		}
		else
		{
			EndHide(id, callback);
		}
	}

	private void EndHide(int id, Action<UIView> callback)
	{
		if (id != transition)
		{
			return;
		}
		transiting = false;
		OnHideLater();
		gameObject.SetActive(false);
		if (callback != null)
		{
			callback(this);
		}
	}

	/// <summary>
	/// Called by the UIManager when the view is dropped or leaves the page history.
	/// </summary>
	internal void ResetView()
	{
		OnReset();
	}

	protected virtual void OnShow(object info)
	{
	}

	protected virtual void OnShowLater()
	{
	}

	protected virtual void OnHide()
	{
	}

	protected virtual void OnHideLater()
	{
	}

	protected virtual void OnReset()
	{
	}
}
