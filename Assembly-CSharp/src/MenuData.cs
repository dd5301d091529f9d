/// <summary>
/// One entry of a menu list (sort or filter choices): the text shown and the value it stands for.
/// </summary>
public class MenuData
{
	public string Name;
	public object Data;

	public MenuData(string name, object data)
	{
		Name = name;
		Data = data;
	}
}
