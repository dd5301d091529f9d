using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.Common;

/// <summary>
/// One gacha on offer: the server's activity and its GACHA row (same id). The coin type is the
/// row's n_COIN_TYPE column (GachaCoinType, diamonds when empty).
/// </summary>
public class GachaActivityItem
{
    private readonly GachaActivityInfo info;

    public GachaActivityItem(GachaActivityInfo info, GACHA dataRef)
    {
        this.info = info;
        DataRef = dataRef;
    }

    public GACHA DataRef { get; private set; }

    public int ActivityID { get { return info.id; } }

    public bool AllowMulti { get { return DataRef.n_CONTINUOUS_COIN > 0; } }

    public GachaCoinType CoinType
    {
        get { return DataRef.n_COIN_TYPE == 0 ? GachaCoinType.Diamond : (GachaCoinType)DataRef.n_COIN_TYPE; }
    }

    /// <summary>The card ids shown in the preview.</summary>
    public List<int> DisplayCards { get { return info.displayCards; } }

    public bool IsOpen(int now)
    {
        return info.startTime <= now && (info.endTime == 0 || now < info.endTime);
    }
}
