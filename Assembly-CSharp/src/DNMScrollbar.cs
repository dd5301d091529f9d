/// <summary>
/// The game's scroll bar.
/// </summary>
public class DNMScrollbar : UIScrollBar
{
}
