/// <summary>
/// Renders the gacha screen's preview card model: its loader holds the model shown.
/// </summary>
public class GachaActorRender : Singleton<GachaActorRender>
{
	public Actor3DLoader loader;

	private void Awake()
	{
		if (loader == null)
			loader = gameObject.AddComponent<Actor3DLoader>();
	}
}
