/// <summary>
/// One party: its members in MemberList; a member's click goes up as CardMemberClickHandler.
/// </summary>
public class PartyItemRenderer : AbstractItemRenderer
{
	public UIItemList MemberList;

	protected override void Initialize()
	{
		MemberList.ItemClickEvent += slot => SendMessageUpwards("CardMemberClickHandler", slot, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}

	protected override void Redraw()
	{
		PartyItem party = data as PartyItem;
		MemberList.DataProvider = party != null ? party.MemberList : null;
		MemberList.Invalidate(true);
	}
}
