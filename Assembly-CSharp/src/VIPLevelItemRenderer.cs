/// <summary>
/// The VIP level shown on the menu bar's VIP button (the button stays hidden).
/// </summary>
public class VIPLevelItemRenderer : AbstractItemRenderer
{
}
