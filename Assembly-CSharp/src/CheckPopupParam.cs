/// <summary>
/// Carries the popup's display values and button callbacks into CheckPopController.OnShow, with
/// Data holding the item of type T.
/// </summary>
public class CheckPopupParam<T>
{
	public string Name { get; set; }
	public int Max { get; set; }
	public int Price { get; set; }
	public MsgType Type { get; set; }

	private T refItem;
	public T Data
	{
		get { return refItem; }
		set { refItem = value; }
	}

	public UIEventListener.VoidDelegate OnOKButtonClick;
	public UIEventListener.VoidDelegate OnCancelButtonClick;
}
