/// <summary>
/// A plain list with its own panel.
/// </summary>
public class UIList : UIListBase
{
}
