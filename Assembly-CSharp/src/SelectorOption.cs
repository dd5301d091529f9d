/// <summary>
/// Options a selector hands to its item renderers.
/// </summary>
public class SelectorOption
{
}
