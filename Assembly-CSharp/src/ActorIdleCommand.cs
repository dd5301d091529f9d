/// <summary>The actor stands.</summary>
public class ActorIdleCommand : ActorCommand
{
}
