/// <summary>The scenario stage list; bIsSelect holds it while a stage it picked is starting.</summary>
public class ScenearioListViewController
{
    public static bool bIsSelect = false;
}
