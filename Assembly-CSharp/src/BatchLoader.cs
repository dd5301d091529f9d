/// <summary>Loads the mobs of one kind together.</summary>
public class BatchLoader
{
}
