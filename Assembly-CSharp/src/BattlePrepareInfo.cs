/// <summary>
/// What the player picked for a battle: the party (a copy), the kind, the stage, the helper and
/// the rival or assist owner. The party's second leader skill choice is the party's own flag.
/// </summary>
public class BattlePrepareInfo
{
    public PartyItem party;
    public BattleType type;
    public StageItem stage;
    public CardItem friend;
    public long ComradeID;
    public long PVPUniqueID;
    public long AssistOwnerID;
    public bool useFriendSecondSkill;

    public bool usePartySecondSkill
    {
        get { return party != null && party.UseSecondLeaderSkill; }
        set { party.UseSecondLeaderSkill = value; }
    }
}
