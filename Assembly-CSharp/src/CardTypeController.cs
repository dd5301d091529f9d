using DivinaMProtocol;

/// <summary>
/// The role mark of a card icon.
/// </summary>
public class CardTypeController : UIComponent
{
	public UISprite TypeSprite;

	private RoleType type;

	public RoleType Type
	{
		get { return type; }
		set
		{
			type = value;
			Invalidate(false);
		}
	}

	protected override void Redraw()
	{
		TypeSprite.spriteName = ConstDataUtil.GetClassIconName(type, 0);
	}
}
