/// <summary>
/// One list cell: its data, index, selection and owning list.
/// </summary>
public interface IItemRenderer
{
    object Data { get; set; }

    bool Selected { get; set; }

    int DataIndex { get; set; }

    IItemList ListView { get; set; }
}
