/// <summary>A command to an actor's model: what it plays next.</summary>
public class ActorCommand
{
    public ActorCommandType commandType;
}
