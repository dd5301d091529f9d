/*
 * Game module lifecycle: startup, initialize, sync server data, daily reset and day passing.
 */
using System;
using UnityEngine;
using DivinaMProtocol;

/// <summary>
/// 模組介面，提供遊戲中各模組使用
/// 模組為一連串功能組成
/// </summary>
public interface IModule : IDisposable
{
    void UpdateSyncData(GameServerRes res);
    void Startup();
    void Initialize();
    void ResetDaily();
    void PassDay();
}
