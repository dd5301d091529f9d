/*
 * Interface for a tutorial step: UpdateState advances it, and IsDone and IsCancel report how it
 * ended.
 */
using UnityEngine;

namespace Galnevia.Tutorial
{
    // 教學有關類別
    public interface ITutorialOperation
    {
        bool IsDone { get; }
        bool IsCancel { get; }
        // 中止目前教學強制結束
        void Stop();

        // 更新狀態
        void UpdateState();
    }
}
