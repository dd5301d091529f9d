/// <summary>
/// One button of a FuncListPanel: its text and the command id handed back on a click.
/// </summary>
public class ButtonListParam
{
	public int iCommandID;
	public string buttonText;
}
