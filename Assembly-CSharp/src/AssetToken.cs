/*
 * Holds the state of one load request. The manager's Update loop reads and writes it: the WWW
 * request, the retry and stall counters, and the save flags. Callers see only the IAssetToken view
 * of path, progress, content and error. ProgressHandler forwards progress changes. CompleteHandler
 * marks the token done and raises either OnComplete or OnError, depending on whether an error was
 * set. Stop and Clean both drop every listener and dispose the WWW, so after either one no further
 * event reaches a subscriber.
 */
using System;
using UnityEngine;
/// <summary>
/// 資產令牌
/// </summary>
public class AssetToken : IAssetToken
{
    /// <summary>
    /// Seconds a download has gone without progress, summed over frames by the manager. Progress or
    /// a retry resets it to 0.
    /// </summary>
    public float timeLeft = 0;
    /// <summary>
    /// The number of callers sharing this token. Stop only cancels the token at 1 or below, and
    /// this count is added to the memory cache's reference count when content is saved there.
    /// </summary>
    public int referenceCount = 0;  //參考數量
    public int retryCount = 0;
    public bool isSaveToLocal = false;
    public bool isSaveToCache = false;
    public WWW www;
    public ThreadPriority Priority = ThreadPriority.Normal;  //執行緒優先權

    string path;                    //路徑
    float prevProgress = 0;         //上一次進度
    float progress = 0;             //進度
    /// <summary>
    /// The expected byte count from the file list. A value of 0 skips the size check on completion.
    /// </summary>
    int size;                       //大小
    bool isDone = false;            //完成
    bool isCancel = false;          //取消
    object content;                 //內容
    AssetType type;                 //類型
    Type unityAssetType;            //類型
    string error;                   //錯誤

    /// <summary>
    /// 初使化
    /// </summary>
    /// <param name="path">路徑</param>
    /// <param name="type">類型</param>
    /// <param name="size">大小</param>
    public AssetToken(string path, AssetType type, int size = 0, Type unityAssetType = null)
    {
        this.path = path;
        this.type = type;
        this.size = size;
        this.unityAssetType = unityAssetType;
    }


    #region IAssetToken 實作
    public object extra { get; set; }

    public float Progress { get { return progress; } }
    public string Path { get { return path; } }
    public bool IsDone { get { return isDone; } }
    public bool IsCancel { get { return isCancel; } }
    public object Content { get { return content; } set { content = value; } }
    public int Size { get { return size; } }
    public AssetType Type { get { return type; } }
    public Type UnityAssetType { get { return unityAssetType; } }
    public string Error { get { return error; } set { error = value; } }

    public event Action<IAssetToken> OnComplete;
    public event Action<IAssetToken, float> OnProgress;
    public event Action<IAssetToken, string> OnError;
    #endregion

    #region 訊息層
    /// <summary>
    /// WWW 進度觸發時，回報進度
    /// </summary>
    /// <param name="progress">0-1.0</param>
    public void ProgressHandler(float progress)
    {
        // Repeated values are dropped, so listeners only hear about real changes.
        if (progress.Equals(prevProgress))
            return;

        this.progress = progress;

        if (OnProgress != null)
        {
            OnProgress(this, Progress);
        }

        prevProgress = progress;
    }

    /// <summary>
    /// 完成時
    /// </summary>
    public void CompleteHandler()
    {
        isDone = true;

        if (string.IsNullOrEmpty(error))
        {
            var handler = OnComplete;

            if (handler != null)
            {
                handler(this);
            }
            Clean();
        }
        else
        {
            var handler = OnError;
            Clean();
            if (handler != null)
            {
                handler(this, error);
            }
        }
    }

    /// <summary>
    /// 停止目前動作
    /// </summary>
    public void Stop()
    {
        // Clearing the listeners here means the manager's later CompleteHandler call for a
        // cancelled token raises nothing.
        isCancel = true;
        Clean();
    }

    public void Clean()
    {
        OnComplete = null;
        OnError = null;
        OnProgress = null;

        // Setting www to null makes the manager's Update treat the token as already holding its
        // content.
        if (www != null)
        {
            www.Dispose();
            www = null;
        }
    }

    /// <summary>
    /// 移除指定物件在令牌上的事件
    /// </summary>
    /// <param name="target">要移除的物件</param>
    public void RemoveCallback(object target)
    {

        // 完成時
        Delegate[] completeDelegates = OnComplete != null ? ((MulticastDelegate)OnComplete).GetInvocationList() : null;
        // The invocation list is a copy, so removing from the event inside the loop does not
        // change the array being walked.
        if (completeDelegates != null)
        {
            foreach (var item in completeDelegates)
            {
                if (item.Target == target)
                {
                    OnComplete -= (Action<IAssetToken>)item;
                }
            }
        }

        // 失敗時
        Delegate[] errorDelegates = OnError != null ? ((MulticastDelegate)OnError).GetInvocationList() : null;
        if (errorDelegates != null)
        {
            foreach (var item in errorDelegates)
            {
                if (item.Target == target)
                {
                    OnError -= (Action<IAssetToken, string>)item;
                }
            }
        }

        // 進度時
        Delegate[] progressDelegates = OnProgress != null ? ((MulticastDelegate)OnProgress).GetInvocationList() : null;
        if (progressDelegates != null)
        {
            foreach (var item in progressDelegates)
            {
                if (item.Target == target)
                {
                    OnProgress -= (Action<IAssetToken, float>)item;
                }
            }
        }
    }
    #endregion
}
