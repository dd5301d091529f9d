using UnityEngine;

/// <summary>
/// A text on the label of its object: UpdateText shows the values joined by "/".
/// </summary>
public class DNMText : UIComponent
{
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
		Text = string.Join("/", args);
	}

	public void ResetText()
	{
		Text = string.Empty;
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
