/// <summary>
/// A page view: the UIManager shows its Title in the title bar.
/// </summary>
public class UIViewContainer : UIView
{
	public virtual string Title
	{
		get { return string.Empty; }
	}
}
