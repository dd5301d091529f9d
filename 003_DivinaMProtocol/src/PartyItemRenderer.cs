/// <summary>
/// One party: its members in MemberList.
/// </summary>
public class PartyItemRenderer : AbstractItemRenderer
{
	public UIItemList MemberList;

	protected override void Redraw()
	{
		PartyItem party = data as PartyItem;
		MemberList.DataProvider = party != null ? party.MemberList : null;
		MemberList.Invalidate(true);
	}
}
