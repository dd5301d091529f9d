/// <summary>What the result screen is opened with: the outcome and the assist battle's points.</summary>
public class BattleResultUIData
{
    public bool bWin;
    public int killPoints;
    public int hurtPoints;
    public int findPoints;
}
