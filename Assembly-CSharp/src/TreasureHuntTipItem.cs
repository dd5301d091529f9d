/// <summary>
/// One recommended drop: what kind of reward and its ID.
/// </summary>
public class TreasureHuntTipItem
{
	public DivinaMProtocol.ExchangeType type;
	public int iValueX;
}
