using System;
using System.Collections.Generic;
using System.Linq;
using Galnevia.Common;

/// <summary>
/// Texts, variables and rows of the constant data (ConstDataReader). Row ids: full id = table * 100000 + half id;
/// lookups take either. A text with no row shows as "#" and its id, e.g. "#658", followed by the values it was given,
/// in order, e.g. "#1014 4 14".
/// </summary>
public static class ConstDataUtil
{
    public const int MAX_LEVEL = 99;

    public static ConstDataReader DataReader { get { return ConstDataReader.Instance; } }

    public static int FullToHalf(int id) { return id % ConstDataReader.FULL_ID_BASE; }

    public static int HalfToFull(int halfId, int tableId = 0) { return tableId * ConstDataReader.FULL_ID_BASE + FullToHalf(halfId); }

    public static int GetTableID(int fullId) { return fullId / ConstDataReader.FULL_ID_BASE; }

    public static T GetRowData<T>(ConstDataTables table, int id) where T : DataRow
    {
        return DataReader.GetRow<T>((int)table, id);
    }

    /// <summary>The table is the one named like T, else the one the full id names.</summary>
    public static T GetRowData<T>(int fullId) where T : DataRow
    {
        DataTable table = DataReader.GetTable(typeof(T).Name) ?? DataReader.GetTable(GetTableID(fullId));
        return table == null ? null : table.GetRow<T>(fullId);
    }

    public static DataRow GetRowData(int fullId)
    {
        return DataReader.GetRow(GetTableID(fullId), fullId);
    }

    #region Texts

    private static string Text(ConstDataTables table, int id, string column, params object[] values)
    {
        DataRow row = DataReader.GetRow((int)table, id);
        return (row == null ? null : row.Field<string>(column)) ?? string.Join(" ", new object[] { "#" + FullToHalf(id) }.Concat(values));
    }

    /// <summary>UI_MESSAGE text; args[i] replaces "$V{i+1}".</summary>
    public static string GetUIText(int id, params object[] args)
    {
        return StringParseUtil.Parse(Text(ConstDataTables.UI_MESSAGE, id, "s_CONTENT", args), args);
    }

    public static string GetUIText(uint id) { return GetUIText((int)id); }

    /// <summary>ERROR_MESSAGE text of a result code.</summary>
    public static string GetMessage(int code) { return Text(ConstDataTables.ERROR_MESSAGE, code, "s_CONTENT"); }

    /// <summary>TIP_VARIABLE text of a value of one kind (3: intensity).</summary>
    public static string GetVariableText(int kind, int value)
    {
        DataRow row = DataReader.GetRow<DataRow>((int)ConstDataTables.TIP_VARIABLE, new string[] { "n_TYPE", "n_VALUE" }, new object[] { kind, value });
        return (row == null ? null : row.Field<string>("s_NAME")) ?? "#" + kind + "." + value;
    }

    public static string GetIntensityWord(int intensity) { return GetVariableText(3, intensity); }

    public static string GetCardName(int cardId) { return Text(ConstDataTables.CARD_NAME, cardId, "s_NAME"); }

    public static string GetCardBranchTip(int cardId) { return Text(ConstDataTables.CARD_NAME, cardId, "s_TIP"); }

    public static string GetItemName(int itemId) { return Text(ConstDataTables.ITEM_NAME, itemId, "s_NAME"); }

    public static string GetSkillName(int skillId) { return Text(ConstDataTables.SKILL_TIPS, skillId, "s_NAME"); }

    public static string GetSkillContent(int skillId) { return Text(ConstDataTables.SKILL_TIPS, skillId, "s_CONTENT"); }

    public static string GetStageName(int stageId) { return Text(ConstDataTables.STAGE_NAME, stageId, "s_NAME"); }

    public static string GetStageNarrativeName(int stageId) { return Text(ConstDataTables.STAGE_NAME, stageId, "s_NOTE"); }

    public static string GetGachaName(int gachaId) { return Text(ConstDataTables.GACHA_NAME, gachaId, "s_NAME"); }

    /// <summary>True when the text holds a word of TEXT_FILTER.</summary>
    private static bool CheckDirty(string text)
    {
        DataTable table = DataReader.GetTable((int)ConstDataTables.TEXT_FILTER);
        return table != null && table.Rows.Exists(row => text.IndexOf(row.Field<string>("s_NAME"), StringComparison.OrdinalIgnoreCase) >= 0);
    }

    public static bool CheckDirtyName(string text) { return CheckDirty(text); }

    public static bool CheckDirtyWord(string text) { return CheckDirty(text); }

    /// <summary>Also true outside the name length of variables 320 (least) and 321 (most), as the name message says.</summary>
    public static bool CheckDirtyGuildName(string text) { return text.Length < GetIVariable(320) || text.Length > GetIVariable(321) || CheckDirty(text); }

    /// <summary>Also true past the notice length of variable 323, as the notice message says.</summary>
    public static bool CheckDirtyGuildPublicNotice(string text) { return text.Length > GetIVariable(323) || CheckDirty(text); }

    #endregion

    #region Variables (VARIABLE_INTEGER / VARIABLE_FLOT: n_ID, s_NAME, n_VALUE / f_VALUE)

    private static DataRow Variable(ConstDataTables table, string key)
    {
        return DataReader.GetRow<DataRow>((int)table, new string[] { "s_NAME" }, new object[] { key });
    }

    public static int GetIVariable(int id)
    {
        DataRow row = DataReader.GetRow((int)ConstDataTables.VARIABLE_INTEGER, id);
        return row == null ? 0 : row.Field<int>("n_VALUE");
    }

    public static int GetIVariable(string key) { return GetIVariable(key, 0); }

    public static int GetIVariable(string key, int defaultValue)
    {
        DataRow row = Variable(ConstDataTables.VARIABLE_INTEGER, key);
        return row == null ? defaultValue : row.Field<int>("n_VALUE");
    }

    public static float GetFVariable(string key)
    {
        DataRow row = Variable(ConstDataTables.VARIABLE_FLOT, key);
        return row == null ? 0f : row.Field<float>("f_VALUE");
    }

    #endregion

    #region Levels (LEVEL_DATA: row i is level i)

    private static List<DataRow> LevelRows { get { return DataReader.GetTable((int)ConstDataTables.LEVEL_DATA).Rows; } }

    private static DataRow LevelRow(int level) { return LevelRows[Math.Min(level, LevelRows.Count - 1)]; }

    /// <summary>The highest level from start up to cap whose total in column is reached by exp.</summary>
    private static int LevelOf(string column, long exp, int start, int cap)
    {
        int level = start;
        while (level < cap && level + 1 < LevelRows.Count && LevelRows[level + 1].Field<long>(column) <= exp)
            level++;
        return level;
    }

    public static int GetPlayerLevel(int exp, int start = 1) { return LevelOf("n_TOTALEXP", exp, start, MAX_LEVEL); }

    public static int GetPlayerMaxAP(int level) { return LevelRow(level).Field<int>("n_MAX_ACT"); }

    public static int GetGuildLevel(long exp, int start) { return LevelOf("n_GUILD_TOTALEXP", exp, start, int.MaxValue); }

    public static int GetGuildPetLevel(long exp, int start) { return LevelOf("n_PET_TOTALEXP", exp, start, int.MaxValue); }

    /// <summary>Total player experience of a level (the flag is false at every call site).</summary>
    public static int GetExpForLevel(int level, bool flag) { return LevelRow(level).Field<int>("n_TOTALEXP"); }

    /// <summary>Card levels run on the column n_STAR{rare}_TOTALEXP up to the rare's cap.</summary>
    public static int GetCardLevel(int exp, int rare) { return LevelOf("n_STAR" + rare + "_TOTALEXP", exp, 1, GetLvCapByRare(rare)); }

    /// <summary>Total card experience of a level; 0 past the rare's cap.</summary>
    public static int GetCardLevelExp(int level, int rare)
    {
        return level > GetLvCapByRare(rare) ? 0 : LevelRow(level).Field<int>("n_STAR" + rare + "_TOTALEXP");
    }

    public static int GetCardFusionCostForLevel(int level) { return LevelRow(level).Field<int>("n_FUSION_COST"); }

    public static int GetLvCapByRare(int rare) { return GetIVariable("RARE_LV_CAP_" + rare); }

    public static int GetExtraRareCost(int rare) { return GetIVariable("RARE_COST_" + rare); }

    #endregion

    #region Cards, items and skills

    public static int GetCardTextureID(int cardId, int rare, bool big = false)
    {
        CARD_DATA card = GetRowData<CARD_DATA>(cardId);
        return card == null ? cardId : card.n_TEXTURES;
    }

    public static int GetRoleType(int cardId)
    {
        CARD_DATA card = GetRowData<CARD_DATA>(cardId);
        return card == null ? 0 : card.n_ROLE_TYPE;
    }

    public static int GetMagicArea(int cardId)
    {
        CARD_DATA card = GetRowData<CARD_DATA>(cardId);
        return card == null ? 0 : card.n_MAGICAREA;
    }

    public static ActorAnimation GetActorSPAnimate(int cardId)
    {
        CARD_DATA card = GetRowData<CARD_DATA>(cardId);
        return card == null ? ActorAnimation.RDY : (ActorAnimation)card.Field<int>("n_SP_ANIMATE");
    }

    public static string GetClassIconName(DivinaMProtocol.RoleType role, int magicArea) { return "U_CLASS_" + (int)role + "_" + magicArea; }

    public static string GetClassMagicIconName(int magicArea) { return "U_MAGIC_" + magicArea; }

    public static string GetIntensityIconName(int intensity) { return "U_RANK_" + intensity; }

    public static string GetIntensityIconNameWithBG(int intensity) { return "U_RANK_BG_" + intensity; }

    private static List<STRENGTHEN_INFO> EnhanceRows { get { return DataReader.GetTable((int)ConstDataTables.STRENGTHEN_INFO).ListRows<STRENGTHEN_INFO>(); } }

    /// <summary>The STRENGTHEN_INFO row of an enhance experience: the first whose maximum is above it, else the last.</summary>
    public static STRENGTHEN_INFO GetEnhanceLevelByExp(int exp)
    {
        List<STRENGTHEN_INFO> rows = EnhanceRows;
        return rows.Find(row => exp < row.n_EXPERIENCE_MAX) ?? rows[rows.Count - 1];
    }

    /// <summary>The highest STRENGTHEN_INFO row a card level allows (n_CARD_LV), else the first.</summary>
    public static STRENGTHEN_INFO GetEnhanceLimitRowByCardLv(int level)
    {
        List<STRENGTHEN_INFO> rows = EnhanceRows;
        return rows.FindLast(row => row.n_CARD_LV <= level) ?? rows[0];
    }

    /// <summary>The skill of the lv-th SKILL_GROUPS row of a group, 0 when there is none.</summary>
    public static int GetSkillIDBySkillGroupAndLv(int group, int lv)
    {
        SKILL_GROUPS[] rows = DataReader.GetRows<SKILL_GROUPS>((int)ConstDataTables.SKILL_GROUPS, "n_GROUP", group);
        return rows == null || rows.Length < lv ? 0 : rows[lv - 1].n_SKILL;
    }

    /// <summary>The full IIIUSTRATIONS id whose card is the mob's, 0 when there is none.</summary>
    public static int GetFragmentIDFromMobID(int mobId)
    {
        DataRow row = DataReader.GetRow((int)ConstDataTables.IIIUSTRATIONS, "n_EXCHANGE_ID", HalfToFull(mobId, (int)ConstDataTables.CARD_DATA));
        return row == null ? 0 : HalfToFull(row.Field<int>("n_ID"), (int)ConstDataTables.IIIUSTRATIONS);
    }

    /// <summary>The weapon's ITEM_DATA model (s_MODEL), type (n_TYPE) and model part (n_MODEL_ID); unchanged without a row.</summary>
    public static void GetWeaponAvatarInfo(int weaponId, ref string assetName, ref int type, ref int partId)
    {
        ITEM_DATA item = GetRowData<ITEM_DATA>(weaponId);
        if (item == null)
            return;
        assetName = item.Field<string>("s_MODEL");
        type = item.n_TYPE;
        partId = item.Field<int>("n_MODEL_ID");
    }

    #endregion
}
