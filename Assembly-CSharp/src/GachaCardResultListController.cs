/// <summary>
/// The result popup of card draws: the same list, with card renderers (set by its prefab).
/// </summary>
public class GachaCardResultListController : GachaResultListController
{
}
