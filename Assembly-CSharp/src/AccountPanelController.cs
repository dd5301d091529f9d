using System;

/// <summary>
/// The login screen's account panel; CloseEvent fires once it has closed.
/// </summary>
public class AccountPanelController : UIView
{
	public event Action CloseEvent;

	protected override void OnHideLater()
	{
		if (CloseEvent != null)
			CloseEvent();
	}
}
