/// <summary>
/// Clear, New and Visited only count while IsAvaiable is true.
/// </summary>
public interface ILocationData
{
    /// <summary>
    /// Avaiable == true && Clear == true 表示已經首通過
    /// </summary>
    bool IsClear { get; }
    bool IsAvaiable { get; }
    /// <summary>
    /// Avaiable == true && New == true 表示「新」標記
    /// </summary>
    bool IsNew { get; }
    /// <summary>
    /// Avaiable == true && Visited == true 表示已經訪問過
    /// </summary>
    bool IsVisited { get; }
    int LocationID { get; }

    /// <summary>
    /// Recomputes the flags from the player level and progress.
    /// </summary>
    void UpdateState(int playerLevel, int progress, int progressElite);
}
