/// <summary>
/// Hit outcomes: normal, critical, miss, and buff added or removed.
/// </summary>
enum CriticalType
{
    NormalHit = 0,
    CriticalHit = 1,
    Miss = 2,
    AddBuff = 3,
    DelBuff = 4
}
