/// <summary>
/// One material an upgrade needs: the item and how many.
/// </summary>
public class MaterialData
{
    public int ItemID;
    public int Number;

    /// <summary>True when the backpack holds enough of the item.</summary>
    public bool IsAvaiable { get { return ModuleBase<ItemModule>.Instance.GetItemOwnNum(ItemID) >= Number; } }
}
