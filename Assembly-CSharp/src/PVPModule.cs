/*
 * Asks the server to start a PVP battle; when the reply comes, it keeps the player's current score
 * and buff, builds the rival's party from the reply's card bag and loads the battle scene. The
 * active-chemistry lookup works on that stored rival party, checking ASSEMBLE rows against the
 * party module's required comrades. The grade helpers find the PVP row that a score reaches and
 * read its icon fields or its PVP_TIP name. Buff names come from RANDOMBUFF_TIP, and every name or
 * icon lookup gives an empty string when a row or field is missing.
 */
using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.PVP;

/// <summary>
/// Player-versus-player battles: starts one, keeps the rival's party and the player's score and
/// buff from before it; grade names and icons from the PVP table.
/// </summary>
public class PVPModule : ModuleBase<PVPModule>
{
    public PartyItem rivalParty { get; private set; }

    public int MyOldPVPScore { get; private set; }

    public int MyOldPVPBonusBuffID { get; private set; }

    public void SendPVPBattleStartToServer(long rivalIdentify)
    {
        SendCommand(new PVPStartReq { m_rivalIdentify = rivalIdentify }, DNMTools.Reply<PVPStartRes>(Response_Result.success_PermitPVPStart, res =>
        {
            // The score and buff are copied as ints before the battle scene loads, so they keep
            // the pre-battle values even if later notices change PlayerPVPInfoData.
            PlayerPVPInfo info = ModuleBase<PlayerDataModule>.Instance.PlayerPVPInfoData;
            MyOldPVPScore = info.score;
            MyOldPVPBonusBuffID = info.Buff;
            rivalParty = CreateRivalParty(res.m_rivalBag, res.m_leaderIdentify);
            Singleton<UIManager>.Instance.LoadScene("6Battle3DScene", true);
        }));
    }

    /// <summary>The rival's cards in bag order, the leader moved to the first slot.</summary>
    private static PartyItem CreateRivalParty(CardBag bag, long leaderId)
    {
        PartyItem party = new PartyItem(0, new List<bool> { false });
        // With a null bag or a null card list, the empty party is returned.
        if (bag == null || bag.Cards == null)
            return party;
        int index = 0;
        foreach (CardInfo info in bag.Cards)
        {
            CardItem card = CardItem.CreateCardItem(info, BaseCard.eCardType.PVPCARD);
            // A card that fails to build, or any card past the party's slot count, is skipped
            // without advancing index, so the kept cards fill the slots without gaps.
            if (card == null || index >= party.MemberList.Count)
                continue;
            party.ChangeMember(index, card);
            // The leader swaps into slot 0, and the card there takes the leader's slot; for
            // example, a leader found at index 2 trades places with slot 0.
            if (card.UniqueID == leaderId)
                party.Exchange(0, index);
            index++;
        }
        return party;
    }

    /// <summary>For each rival card, the chemistry results whose required cards are all in the rival party.</summary>
    public Dictionary<int, List<int>> GetPVPRivalActiveChemistries()
    {
        if (rivalParty == null)
            return null;
        PartyModule partyModule = ModuleBase<PartyModule>.Instance;
        List<CardItem> cards = rivalParty.ListCardItem();
        Dictionary<int, List<int>> result = new Dictionary<int, List<int>>();
        foreach (CardItem card in cards)
        {
            List<int> chemistries = partyModule.GetChemistries(card.CardID);
            // A repeated card ID is skipped, because Add would throw on a duplicate key.
            if (chemistries == null || result.ContainsKey(card.CardID))
                continue;
            List<int> active = new List<int>();
            foreach (int chemistry in chemistries)
            {
                ASSEMBLE assemble = ConstDataUtil.GetRowData<ASSEMBLE>(ConstDataTables.ASSEMBLE, chemistry);
                // TrueForAll is true on an empty list, so a chemistry with no required comrades
                // counts as active.
                if (assemble != null && partyModule.GetChemistryRequiredComrade(chemistry).TrueForAll(id => cards.Exists(c => c.CardID == id)))
                    active.Add(assemble.n_RESULT);
            }
            if (active.Count > 0)
                result.Add(card.CardID, active);
        }
        return result;
    }

    /// <summary>The PVP row of the highest rank point the score reaches (rows in rising order).</summary>
    private static PVP GetGrade(int score)
    {
        PVP grade = null;
        Galnevia.Common.DataTable table = ConstDataUtil.DataReader.GetTable("PVP");
        if (table != null)
            foreach (PVP row in table.ListRows<PVP>())
                if (score >= row.n_RANKPOINT)
                    grade = row;
        return grade;
    }

    public string GetGradeIconName(int score)
    {
        PVP grade = GetGrade(score);
        return grade == null ? string.Empty : grade.Field<string>("s_ICON") ?? string.Empty;
    }

    public string GetGradeIconBackgroundName(int score)
    {
        PVP grade = GetGrade(score);
        return grade == null ? string.Empty : grade.Field<string>("s_ICON_BG") ?? string.Empty;
    }

    public string GetGradeName(int score)
    {
        PVP grade = GetGrade(score);
        return grade == null ? string.Empty : TipName(ConstDataTables.PVP_TIP, grade.n_ID);
    }

    /// <summary>The RANDOMBUFF_TIP name of the buff, empty when there is none.</summary>
    public string GetPVPBuffName(int buffId)
    {
        return TipName(ConstDataTables.RANDOMBUFF_TIP, buffId);
    }

    private static string TipName(ConstDataTables table, int id)
    {
        Galnevia.Common.DataRow row = ConstDataUtil.DataReader.GetRow((int)table, id);
        return row == null ? string.Empty : row.Field<string>("s_NAME") ?? string.Empty;
    }
}
