// UI-toolkit stand-in (NGUI 3.x): the tween engine, NGUI's own tweens and the springs. They advance with the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public static UITweener current;

	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	public Method method;
	public Style style;
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public GameObject eventReceiver { get; set; }

	bool mStarted;
	float mWait;
	float mDuration;
	float mAmountPerDelta = 1000f;
	float mFactor;
	List<EventDelegate> mTemp;

	// Factor change per second; its sign is the direction.
	float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = (duration > 0f ? 1f / duration : 1000f) * Math.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	protected virtual void Start() { Update(); }

	// Waits out the delay, then advances the factor; a Once tween that reaches its end samples it, disables itself and finishes.
	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted) { mStarted = true; mWait = delay; }
		else mWait -= delta;
		if (mWait > 0f) return;

		mFactor += amountPerDelta * delta;
		if (style == Style.Loop) { if (mFactor > 1f) mFactor -= MathF.Floor(mFactor); }
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 1f - (mFactor - MathF.Floor(mFactor)) : -mFactor - MathF.Floor(-mFactor);
			mAmountPerDelta = -mAmountPerDelta;
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Math.Clamp(mFactor, 0f, 1f);
			Sample(mFactor, true);
			enabled = false;
			Finish();
		}
		else Sample(mFactor, false);
	}

	// NGUI's order: current = this, then onFinished runs (one-shots dropped).
	void Finish()
	{
		UITweener before = current;
		current = this;
		mTemp = onFinished;
		onFinished = new List<EventDelegate>();
		EventDelegate.Execute(mTemp);
		foreach (EventDelegate ed in mTemp)
			if (ed != null && !ed.oneShot) EventDelegate.Add(onFinished, ed);
		mTemp = null;
		current = before;
	}

	void OnDisable() { mStarted = false; }

	public void Sample(float factor, bool isFinished)
	{
		float val = Math.Clamp(factor, 0f, 1f);
		if (method == Method.EaseIn) val = 1f - MathF.Sin(0.5f * MathF.PI * (1f - val));
		else if (method == Method.EaseOut) val = MathF.Sin(0.5f * MathF.PI * val);
		else if (method == Method.EaseInOut) val -= MathF.Sin(val * 2f * MathF.PI) / (2f * MathF.PI);
		else if (method == Method.BounceIn) val = Bounce(val);
		else if (method == Method.BounceOut) val = 1f - Bounce(1f - val);
		OnUpdate(val, isFinished);
	}

	static float Bounce(float val)
	{
		if (val < 0.363636f) return 7.5685f * val * val;
		if (val < 0.727272f) { val -= 0.545454f; return 7.5625f * val * val + 0.75f; }
		if (val < 0.909090f) { val -= 0.818181f; return 7.5625f * val * val + 0.9375f; }
		val -= 0.9545454f;
		return 7.5625f * val * val + 0.984375f;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void Play(bool forward)
	{
		mAmountPerDelta = Math.Abs(amountPerDelta) * (forward ? 1f : -1f);
		enabled = true;
		Update();
	}

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }
	public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }

	public void RemoveOnFinished(EventDelegate del)
	{
		onFinished.Remove(del);
		if (mTemp != null) mTemp.Remove(del);
	}

	// The studio's addition: drops every finish handler, also those of a finish now running.
	public void RemoveOnFinished()
	{
		onFinished.Clear();
		if (mTemp != null) mTemp.Clear();
	}

	// Gets or adds T on go and restarts it forward from the beginning as a Once tween.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = Math.Abs(comp.amountPerDelta);
		comp.style = Style.Once;
		comp.eventReceiver = null;
		comp.enabled = true;
		return comp;
	}

	// Begin<T>, then setup; a tween begun with no duration shows its end at once.
	internal static T Begin<T>(GameObject go, float duration, Action<T> setup) where T : UITweener
	{
		T comp = Begin<T>(go, duration);
		setup(comp);
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}

	internal T FindTarget<T>() where T : Component
	{
		T c = GetComponent<T>();
		return c != null ? c : GetComponentInChildren<T>();
	}
}

// Fades the widget or panel on its object (or below it); with none, it keeps the alpha itself.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	float mAlpha = 1f;

	public float value
	{
		get { UIRect r = FindTarget<UIRect>(); return r != null ? r.alpha : mAlpha; }
		set { UIRect r = FindTarget<UIRect>(); if (r != null) r.alpha = value; else mAlpha = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = from + (to - from) * factor; }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		return Begin<TweenAlpha>(go, duration, c => { c.from = c.value; c.to = alpha; });
	}
}

// Tints the widget on its object (or below it); with none, it keeps the colour itself.
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;
	Color mColor = Color.white;

	public Color value
	{
		get { UIWidget w = FindTarget<UIWidget>(); return w != null ? w.color : mColor; }
		set { UIWidget w = FindTarget<UIWidget>(); if (w != null) w.color = value; else mColor = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		return Begin<TweenColor>(go, duration, c => { c.from = c.value; c.to = color; });
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		return Begin<TweenPosition>(go, duration, c => { c.from = c.value; c.to = pos; });
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		return Begin<TweenScale>(go, duration, c => { c.from = c.value; c.to = scale; });
	}
}

// Springs the panel's transform toward target, moving the clip offset the opposite way, then calls onFinished.
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target;
	public float strength = 10f;
	public OnFinished onFinished;

	void Update()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = SpringLerp(before, target, strength, Time.unscaledDeltaTime);
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done) { after = target; enabled = false; }
		t.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector2 cr = panel.clipOffset;
			cr.x -= after.x - before.x;
			cr.y -= after.y - before.y;
			panel.clipOffset = cr;
		}
		if (done && onFinished != null) onFinished();
	}

	// NGUI's spring: per millisecond the position closes strength/1000 of the remaining distance.
	internal static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		int ms = (int)MathF.Round(Math.Min(deltaTime, 1f) * 1000f);
		float f = 1f - MathF.Pow(1f - Math.Min(1f, 0.001f * strength), ms);
		return from + (to - from) * f;
	}
}

// Springs the object's local position toward target, then disables itself.
public class SpringPosition : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;
	float mThreshold;

	void Update()
	{
		Transform t = transform;
		if (mThreshold == 0f) mThreshold = (target - t.localPosition).sqrMagnitude * 0.001f;
		t.localPosition = SpringPanel.SpringLerp(t.localPosition, target, strength, Time.deltaTime);
		if (mThreshold >= (target - t.localPosition).sqrMagnitude)
		{
			t.localPosition = target;
			enabled = false;
		}
	}

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		if (!sp.enabled) { sp.mThreshold = 0f; sp.enabled = true; }
		return sp;
	}
}
