// UI-toolkit stand-in (NGUI 3.x): widgets and panels. They keep their state; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public Transform cachedTransform { get { return transform; } }
	public abstract float alpha { get; set; }
	public void UpdateAnchors() { }
	public virtual void ParentHasChanged() { }
}

public class UIWidget : UIRect
{
	Color mColor = Color.white;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int width { get; set; } = 100;
	public int height { get; set; } = 100;
	public int depth { get; set; }
}

public abstract class UIBasicSprite : UIWidget
{
	float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = System.Math.Clamp(value, 0f, 1f); } }
}

public class UISpriteData
{
	public string name;
	public int width;
	public int height;
}

// Art is missing: the stand-in atlas holds every sprite name, each as large as the widget showing it first.
public class UISprite : UIBasicSprite
{
	string mSpriteName = "";
	UISpriteData mData;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
	public bool isValid { get { return GetAtlasSprite() != null; } }

	public UISpriteData GetAtlasSprite()
	{
		if (mSpriteName.Length == 0) return null;
		if (mData == null || mData.name != mSpriteName) mData = new UISpriteData { name = mSpriteName, width = width, height = height };
		return mData;
	}

	// The widget already has its sprite's size.
	public void MakePixelPerfect() { }
}

public class UIAtlas : MonoBehaviour
{
	public UIAtlas replacement { get; set; }
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture { get; set; }
	public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public int fontSize = 16;
	public Effect effectStyle;
	public Color effectColor = Color.black;
	public Overflow overflowMethod;

	// Measure rule: each character is fontSize wide, each line fontSize high.
	public Vector2 printedSize
	{
		get
		{
			string[] lines = mText.Split('\n');
			int longest = 0;
			foreach (string line in lines) longest = System.Math.Max(longest, line.Length);
			return new Vector2(longest * fontSize, lines.Length * fontSize);
		}
	}
}

public class UIPanel : UIRect
{
	float mAlpha = 1f;

	public override float alpha { get { return mAlpha; } set { mAlpha = System.Math.Clamp(value, 0f, 1f); } }
	public Vector2 clipOffset { get; set; }
	public Vector4 baseClipRegion { get; set; }
	public bool widgetsAreStatic;

	public Vector4 finalClipRegion
	{
		get { Vector4 r = baseClipRegion; return new Vector4(r.x + clipOffset.x, r.y + clipOffset.y, r.z, r.w); }
	}

	public void SetDirty() { }

	public void SetRect(float x, float y, float width, float height) { baseClipRegion = new Vector4(x, y, width, height); }
}
