// UI-toolkit stand-in (NGUI 3.x): buttons, bars, input, layout containers and scroll views.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	protected State mState = State.Normal;
	Color? mDefaultColor;

	// Until set, the default colour is the widget's own colour.
	public Color defaultColor
	{
		get
		{
			if (mDefaultColor == null) { UIWidget w = GetComponent<UIWidget>(); mDefaultColor = w != null ? w.color : Color.white; }
			return mDefaultColor.Value;
		}
		set { mDefaultColor = value; SetState(mState, true); }
	}

	// The widget on this object takes the state's colour at once.
	public virtual void SetState(State state, bool instant)
	{
		Color c = defaultColor;
		if (state == State.Hover) c = hover;
		else if (state == State.Pressed) c = pressed;
		else if (state == State.Disabled) c = disabledColor;
		mState = state;
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = c;
	}
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string hoverSprite;
	string mNormalSprite;

	// As in NGUI: a button with a collider is enabled while the collider is; one without follows its own enabled flag.
	public bool isEnabled
	{
		get { Collider col = collider; return enabled && (col == null || col.enabled); }
		set
		{
			if (isEnabled == value) return;
			Collider col = collider;
			if (col != null) col.enabled = value;
			else enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	public string normalSprite
	{
		get
		{
			if (mNormalSprite == null) { UISprite s = GetComponent<UISprite>(); mNormalSprite = s != null ? s.spriteName : ""; }
			return mNormalSprite;
		}
		set { mNormalSprite = value; if (mState == State.Normal) SetSprite(value); }
	}

	public override void SetState(State state, bool instant)
	{
		string normal = normalSprite;
		base.SetState(state, instant);
		if (state == State.Normal) SetSprite(normal);
		else if (state == State.Hover) SetSprite(hoverSprite);
	}

	void SetSprite(string sp)
	{
		UISprite s = GetComponent<UISprite>();
		if (s != null && !string.IsNullOrEmpty(sp)) s.spriteName = sp;
	}

	protected virtual void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

public class UIProgressBar : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue = 1f;

	// A change of value runs onChange while the bar is active.
	public float value
	{
		get { return mValue; }
		set
		{
			float v = System.Math.Clamp(value, 0f, 1f);
			if (mValue == v) return;
			mValue = v;
			if (NGUITools.GetActive(this)) EventDelegate.Execute(onChange);
		}
	}
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider { }

public class UIInput : MonoBehaviour
{
	public int characterLimit;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	string mValue = "";

	// A new value (cut to characterLimit when that is above 0) runs onChange.
	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			if (mValue == v) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}

	public string text { get { return value; } set { this.value = value; } }

	public void Submit() { if (NGUITools.GetActive(this)) EventDelegate.Execute(onSubmit); }
}

// Lays its active children out in one row of cells, left to right, in child order.
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	bool mReposition;

	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	protected virtual void Start() { Reposition(); enabled = false; }

	protected virtual void Update()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	public void AddChild(Transform trans)
	{
		if (trans == null) return;
		trans.parent = transform;
		Reposition();
	}

	public virtual void Reposition()
	{
		mReposition = false;
		int x = 0;
		foreach (Transform t in NGUITools.ActiveChildren(transform))
			t.localPosition = new Vector3(cellWidth * x++, 0f, t.localPosition.z);
	}
}

// Stacks its active children downward, each below the previous one's widget height.
public class UITable : MonoBehaviour
{
	public virtual void Reposition()
	{
		float y = 0f;
		foreach (Transform t in NGUITools.ActiveChildren(transform))
		{
			t.localPosition = new Vector3(0f, y, t.localPosition.z);
			UIWidget w = t.GetComponent<UIWidget>();
			if (w != null) y -= w.height;
		}
	}
}

// Scrolling is not simulated: the view keeps its position.
public class UIScrollView : MonoBehaviour
{
	UIPanel mPanel;

	// A scroll view always has a panel (NGUI requires one on the same object).
	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			if (mPanel == null) mPanel = gameObject.AddComponent<UIPanel>();
			return mPanel;
		}
	}

	public void ResetPosition() { }
	public bool RestrictWithinBounds(bool instant) { return false; }
}

public class UIDragObject : MonoBehaviour { }

public class UIDragScrollView : MonoBehaviour { }
