/// <summary>
/// Event lifecycle: waiting, running, then ended.
/// </summary>
public enum EventStatus
{
	Wait = 0,
	Run	= 1,
	End	= 2,
}
