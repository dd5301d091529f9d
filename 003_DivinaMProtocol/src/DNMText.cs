using UnityEngine;

/// <summary>
/// A text on the label of its object: UpdateText fills the text of textID with the values (the
/// values joined by "/" when there is no textID).
/// </summary>
public class DNMText : UIComponent
{
	public int textID;

	private UILabel Label
	{
		get { return GetComponent<UILabel>() ?? gameObject.AddComponent<UILabel>(); }
	}

	public string Text
	{
		get { return Label.text; }
		set { Label.text = value; }
	}

	public void UpdateText(params object[] args)
	{
		Text = textID > 0 ? ConstDataUtil.GetUIText(textID, args) : string.Join("/", args);
	}

	public void ResetText()
	{
		Text = textID > 0 ? ConstDataUtil.GetUIText(textID) : string.Empty;
	}

	public void AppendText(string text)
	{
		Text += text;
	}

	public void Clean()
	{
		Text = string.Empty;
	}
}
