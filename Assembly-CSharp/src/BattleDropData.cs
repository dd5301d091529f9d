/// <summary>One drop popping out of a defeated mob.</summary>
public class BattleDropData
{
    public DropType type;
    public int num;
}
