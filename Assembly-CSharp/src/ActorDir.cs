/// <summary>
/// Two facing directions for an actor: left is zero, right is one.
/// </summary>
public enum ActorDir
{
	Left = 0,
	Right = 1
}
