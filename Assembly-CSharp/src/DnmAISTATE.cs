    /// <summary>
    /// -1 means unset; 0 is a real state.
    /// </summary>
    public enum DnmAISTATE
    {
        e_STATE_NONE = -1,  // 未設定
        e_STATE_START = 0,  // 開始搜敵前
        e_STATE_WAIT = 1,   // 搜敵中
        e_STATE_FIND = 2,   // 已發現敵人
        e_STATE_MOVE = 3,   // 移動中
        e_STATE_FIGHT = 4,  // 戰鬥中
        e_STATE_ESCAPE = 5, // 撤退中
        e_STATE_LEAVE = 6,  // 已撤退
        e_STATE_BEATBACK = 7,  // 已反撥
        e_STATE_END = 8,    // 行為結束
        e_STATE_WIN = 9,    // win事件
        e_STATE_SUPP_START = 10,    //支援角色跑回來 
    }
