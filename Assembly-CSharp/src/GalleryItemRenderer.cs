/// <summary>
/// One gallery entry (an IIIUSTRATIONS row): the card's icon and the fragments held; a click asks
/// the gallery for the entry's detail.
/// </summary>
public class GalleryItemRenderer : AbstractSelectorItemRenderer
{
	public DNMIcon cardIcon;
	public UILabel fragmentField;

	protected override void Redraw()
	{
		IIIUSTRATIONS row = data as IIIUSTRATIONS;
		cardIcon.UpdateValue(row != null ? BaseCard.CreateBaseItem(row.n_EXCHANGE_ID) : null);
		fragmentField.text = row != null ? ModuleBase<GalleryModule>.Instance.GetFragmentByGalleryID(row.n_ID).ToString() : string.Empty;
	}

	public override void OnClick()
	{
		SendMessageUpwards("OnGalleryDetailInfoClick", data, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}
}
