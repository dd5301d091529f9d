using UnityEngine;

/// <summary>
/// Stand-in for the device's web view: it records the page it is asked to load (nothing is shown).
/// </summary>
public class DNMWebView : MonoBehaviour
{
	public string URL { get; private set; }

	public void LoadURL(string url)
	{
		URL = url;
	}

	public void ShowBlank()
	{
		URL = "about:blank";
	}
}
