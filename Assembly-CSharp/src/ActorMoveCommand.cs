/// <summary>The actor runs to a point of the ground (x, z).</summary>
public class ActorMoveCommand : ActorCommand
{
    public UnityEngine.Vector2 targetPosition;
}
