/// <summary>The actor dies; OnFinish runs when the death has played.</summary>
public class ActorDeadCommand : ActorCommand
{
    public bool ScreenShow;
    public System.Action OnFinish;
}
