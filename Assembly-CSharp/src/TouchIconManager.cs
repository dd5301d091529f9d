/// <summary>Shows the touch marks on the screen while enabled.</summary>
public class TouchIconManager : Singleton<TouchIconManager>
{
}
