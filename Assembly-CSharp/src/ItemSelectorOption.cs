/// <summary>
/// Selector option that adds a flag for showing item lock icons.
/// </summary>
public class ItemSelectorOption : SelectorOption
{
    public bool IsShowLockIcon;
}
