/*
 * Tracks facility levels and the list of open transactions from server replies registered in
 * Initialize. UpdateFacilities first makes sure every DEVELOPLAB type has an item, then applies
 * the levels the reply carries. The workshop and medicinal lists filter table rows by a facility's
 * type and its current level. The transaction list drives NotifyCount, and every change to it
 * raises the count events.
 */
using System;
using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.Player;
using DivinaMProtocol.Territory;

/// <summary>
/// The territory: facility levels (from the extend-info, facility and upgrade replies), what the
/// workshops and the lab offer at those levels, and the transactions open now. Workshop and
/// medicinal rows name their facility and level in n_DEVTYPE and n_DEVLV.
/// </summary>
public class TerritoryModule : ModuleBase<TerritoryModule>, INotifyCounter
{
    public event Action NotifyCountChangedEvent;
    public event Action<object> NotifyCountChangedEventWithObject;

    /// <summary>
    /// Items are created only through FindOrAdd and are never removed; a new item starts at level
    /// 1.
    /// </summary>
    private readonly Dictionary<FacilityType, FacilityItem> facilities = new Dictionary<FacilityType, FacilityItem>();
    private List<TransactionInfo> transactableList = new List<TransactionInfo>();

    /// <summary>
    /// The number of open transactions, whose change RaiseCountChanged announces.
    /// </summary>
    public int NotifyCount { get { return transactableList.Count; } }

    public override void Initialize()
    {
        RegisterCommandHandler<PlayerExtendInfoSeriesReq>(data => UpdateFacilities(((PlayerExtendInfoSeriesRes)data).m_Facility));
        RegisterCommandHandler<FacilityInformationReq>(data => UpdateFacilities(((FacilityInformationRes)data).m_Facility));
        RegisterCommandHandler<FacilityUpgradeReq>(data => UpdateFacilities(((FacilityUpgradeRes)data).m_Facility));
        RegisterCommandHandler<GetTransactableListReq>(data =>
        {
            // A null list becomes empty. Passing null data raises only the plain event, not the
            // one carrying an object.
            transactableList = ((GetTransactableListRes)data).listTransactable ?? new List<TransactionInfo>();
            RaiseCountChanged(null);
        });
        RegisterCommandHandler<TransactionReq>(OnTransaction);
    }

    /// <summary>Keys are facility types by number or name; every DEVELOPLAB type gets an item (level 1 by default).</summary>
    private void UpdateFacilities(NotifyFacilityInfo info)
    {
        // Runs before the null check, so even a reply without facility info gives each DEVELOPLAB
        // type with n_DEVTYPE above 0 an item. Rows sharing a type share that item.
        Galnevia.Common.DataTable table = ConstDataUtil.DataReader.GetTable((int)ConstDataTables.DEVELOPLAB);
        if (table != null)
            foreach (Galnevia.Common.DataRow row in table)
                if (row.Field<int>("n_DEVTYPE") > 0)
                    FindOrAdd((FacilityType)row.Field<int>("n_DEVTYPE"));
        if (info == null || info.dicNotifyInfo == null)
            return;
        // Enum.Parse accepts a member name or a number string. A key that is neither throws, and
        // the facilities that follow it in the loop are not updated.
        foreach (var kvp in info.dicNotifyInfo)
            FindOrAdd((FacilityType)Enum.Parse(typeof(FacilityType), kvp.Key)).UpdateLevel(kvp.Value);
    }

    private FacilityItem FindOrAdd(FacilityType type)
    {
        FacilityItem item;
        if (!facilities.TryGetValue(type, out item))
            facilities[type] = item = new FacilityItem(type, 1);
        return item;
    }

    private void OnTransaction(object data)
    {
        TransactionRes res = (TransactionRes)data;
        // On failure the error pops up, the list stays as it was and no event is raised.
        if (res.iResultValue != Response_Result.success_Transaction)
        {
            PopupError(res.iResultValue);
            return;
        }
        TransactionInfo done = res.m_transactionInfo;
        if (done != null)
        {
            // The reply's entry replaces any entry of the same group. With groups [2,5] and a
            // reply for group 5, the list stays at two entries. A null info leaves the list
            // unchanged, but the events still fire.
            transactableList.RemoveAll(x => x.m_iTransactionGroupID == done.m_iTransactionGroupID);
            transactableList.Add(done);
        }
        RaiseCountChanged(res);
    }

    private void RaiseCountChanged(object data)
    {
        if (NotifyCountChangedEvent != null)
            NotifyCountChangedEvent();
        // The object event gets the transaction reply; it does not fire for the list reply, which
        // passes null.
        if (data != null && NotifyCountChangedEventWithObject != null)
            NotifyCountChangedEventWithObject(data);
    }

    public List<FacilityItem> ListFacilities()
    {
        // A new list each call, though the items in it are the same instances held here.
        return new List<FacilityItem>(facilities.Values);
    }

    public FacilityItem FindFacility(FacilityType type)
    {
        FacilityItem item;
        facilities.TryGetValue(type, out item);
        return item;
    }

    private int FacilityLevel(FacilityType type)
    {
        FacilityItem item = FindFacility(type);
        // A type with no item counts as level 0, so only rows with n_DEVLV of 0 or less pass the
        // level filter.
        return item == null ? 0 : item.Level;
    }

    /// <summary>The rows of a table for the facility up to its level.</summary>
    private List<T> ListRowsInNowLv<T>(ConstDataTables table, FacilityType type) where T : Galnevia.Common.DataRow
    {
        Galnevia.Common.DataTable rows = ConstDataUtil.DataReader.GetTable((int)table);
        List<T> list = new List<T>();
        if (rows != null)
            foreach (T row in rows.ListRows<T>())
                if (row.Field<int>("n_DEVTYPE") == (int)type && row.Field<int>("n_DEVLV") <= FacilityLevel(type))
                    list.Add(row);
        return list;
    }

    public List<WorkshopItem> ListWorkShopItemByTypeInNowLv(FacilityType type)
    {
        return ListRowsInNowLv<WORKSHOP>(ConstDataTables.WORKSHOP, type).ConvertAll(row => new WorkshopItem(row));
    }

    public List<MEDICINAL> ListMedicinalItemByTypeInNowLv()
    {
        return ListRowsInNowLv<MEDICINAL>(ConstDataTables.MEDICINAL, FacilityType.Medicinal);
    }

    public List<TransactionInfo> GetTransactableList()
    {
        // The live list, not a copy: the next list reply replaces it, and OnTransaction edits it
        // in place.
        return transactableList;
    }

    public bool CheckTransactableList()
    {
        return transactableList.Count > 0;
    }

    /// <summary>True when the player's level and the facility's prerequisite allow its current level.</summary>
    public static bool CheckFacilityAvaiable(FacilityItem item)
    {
        DEVELOPLAB row = item.NowLevelData;
        // A null NowLevelData gives false. With n_DEVTYPE_NEED of 0 or less only the player level
        // counts; otherwise the required facility's level, 0 when it has no item, must reach
        // n_DEVLV_NEED.
        return row != null && ModuleBase<PlayerDataModule>.Instance.Level >= row.n_PLAYERLV
            && (row.n_DEVTYPE_NEED <= 0 || Instance.FacilityLevel((FacilityType)row.n_DEVTYPE_NEED) >= row.n_DEVLV_NEED);
    }
}
