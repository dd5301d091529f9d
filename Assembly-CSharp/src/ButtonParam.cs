/// <summary>
/// One button of a message box: its text, what a click runs, and its kind.
/// </summary>
public class ButtonParam
{
    public enum MessageBoxButtonType
    {
        Confirm,
        Cancel,
    }

    public string buttonText;
    public UIEventListener.VoidDelegate buttonCallback;
    public MessageBoxButtonType buttonType;
}
