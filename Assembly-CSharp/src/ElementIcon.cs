/// <summary>
/// The sprite of an element type.
/// </summary>
public class ElementIcon : NumberIcon
{
	public int Type
	{
		set { Number = value; }
	}
}
