/// <summary>
/// An event that names itself.
/// </summary>
public class GameEvent
{
    public string name;
}
