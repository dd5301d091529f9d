/*
 * Runs a download panel that collects every asset the AssetManager flags as needing an update,
 * fetches them through a MultiLoader, and shows the progress. The single function button switches
 * between a start state and a cancel state. StartHandler launches the PrepareDownalod coroutine,
 * which builds the loader and routes progress and completion to ProgressHandler and
 * DownloadEndHandler. On hide, cancel and close, StopPrepare then StopDownload tear down whichever
 * stage was reached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 首次下載 UI 標題控制
/// </summary>
public class DownloadUIController : UIViewContainer {
	private const string SPRITE_CANCEL = "U_MAIN_010_BUTTON_03";
	private const string SPRITE_START = "U_MAIN_010_BUTTON";

	public override string Title {
		get {
			return ConstDataUtil.GetUIText(813);
		}
	}

	/// <summary>
	/// 開始(取消)
	/// </summary>
	public UIButton funcBtn;

	/// <summary>
	/// 開始(取消)鈕底圖
	/// </summary>
	public UISprite funcBtnBackground;

	/// <summary>
	/// 開始(取消)鈕文字
	/// </summary>
	public UILabel funcBtnLabel;

	/// <summary>
	/// 百分比
	/// </summary>
	public UILabel percetangeField;

	/// <summary>
	/// 進度條
	/// </summary>
	public UIProgressBar progressBar;

	/// <summary>
	/// 關閉
	/// </summary>
	public UIButton closeBtn;

	/// <summary>
	/// Non-null only from the point the coroutine creates it until StopDownload. CloseHandler and
	/// StopPrepare read it to tell whether a download exists.
	/// </summary>
	private MultiLoader downloader;

	private Coroutine prepareRoutine;

	#region time
	/// <summary>
	/// Frame-slicing clock for PrepareDownalod. The coroutine yields a frame whenever more than 33
	/// ms have passed since m_DateLast, so a long asset list is spread over several frames.
	/// </summary>
	protected System.DateTime m_DateLast;
	protected System.DateTime m_DateNow;
	protected System.TimeSpan m_TimeSpan;
	#endregion

	protected override void Awake() {
		EventDelegate.Add(closeBtn.onClick, CloseHandler);
		base.Awake();
	}

	protected override void OnShow(object item) {
		StateStart();
	}

	/// <summary>
	/// Cancels the coroutine if it is still running. If it is stopped before it creates the
	/// downloader, StopDownload would return early and leave the Loading view open, so that view is
	/// closed here instead.
	/// </summary>
	private void StopPrepare() {
		if (prepareRoutine == null) {
			return;
		}
		StopCoroutine(prepareRoutine);
		prepareRoutine = null;
		if (downloader == null) {
			Singleton<UIManager>.Instance.Close(UIName.Loading, false);
		}
	}

	protected override void OnHide() {
		StopPrepare();
		StopDownload();
	}

	/// <summary>
	/// Calls StateDownloading first, then overwrites its sprite, label and click handler. This
	/// leaves the button in the start state with progress reset to 0%.
	/// </summary>
	private void StateStart() {
		StateDownloading();

		ProgressHandler(0);
		funcBtnBackground.spriteName = SPRITE_START;
		funcBtnLabel.text = ConstDataUtil.GetUIText(823);
		UIEventListener.Get(funcBtn.gameObject).onClick = StartHandler;
	}

	private void StateDownloading() {
		funcBtnBackground.spriteName = SPRITE_CANCEL;
		funcBtnLabel.text = ConstDataUtil.GetUIText(819);
		UIEventListener.Get(funcBtn.gameObject).onClick = CancelHandler;
	}

	/// <summary>
	/// 取消下載
	/// </summary>
	/// <param name="go">Go.</param>
	private void CancelHandler(GameObject go) {
		StopPrepare();
		StopDownload();
		StateStart();
	}

	/// <summary>
	/// 開始下載
	/// </summary>
	private void StartHandler(GameObject go) {
        prepareRoutine = StartCoroutine(PrepareDownalod());
	}

    private IEnumerator PrepareDownalod()
    {
        DNMTools.ShowPageLoadingUI();
        yield return new WaitForSeconds(0.05f);

        // Tears down any earlier loader so its progress and complete handlers do not fire
        // alongside the new one.
        StopDownload();

        StateDownloading();

        Singleton<UIManager>.Instance.Open(UIName.Loading, true);
        yield return null;
        downloader = new MultiLoader();
        downloader.UseLoaderCache = false;

        m_DateNow = System.DateTime.Now;
        m_DateLast = m_DateNow;

        var downloadList = new System.Collections.Generic.List<AssetFileInfo>();
        if (Singleton<AssetManager>.Instance.CurAssetsInfoFileMap != null)
        {
            foreach (var keyValue in Singleton<AssetManager>.Instance.CurAssetsInfoFileMap)
            {
                // Only entries the AssetManager flags are queued. If the map is null, the list
                // stays empty and the loader is started with no files.
                if (Singleton<AssetManager>.Instance.CheckNeedUpdate(keyValue.Key))
                {
                    downloadList.Add(keyValue.Value);
                }
                m_DateNow = System.DateTime.Now;
                m_TimeSpan = m_DateNow - m_DateLast;
                if (m_TimeSpan.TotalMilliseconds > 33)
                {
                    m_DateLast = m_DateNow;
                    yield return null;
                }
            }
        }

        var fileCount = downloadList.Count;
        for (int i = 0; i < fileCount; i++)
        {
            var info = downloadList[i];
            downloader.AddRelativePath(info.Path, AssetType.BYTES, info.Size, false);
            m_DateNow = System.DateTime.Now;
            m_TimeSpan = m_DateNow - m_DateLast;
            if (m_TimeSpan.TotalMilliseconds > 33)
            {
                m_DateLast = m_DateNow;
                yield return null;
            }
        }
        downloader.OnProgress += ProgressHandler;
        downloader.OnComplete += DownloadEndHandler;

        downloader.Start(3);


        //關閉LoadingPage UI
        UIView GetTopView = Singleton<UIManager>.Instance.TopView;
        if (GetTopView != null)
        {
            GameObject GetViewObj = GetTopView.gameObject;
            Singleton<UIManager>.Instance.Close(GetTopView, true);
            Singleton<UIManager>.Instance.RemoveFromCache(GetTopView);
        }
    }

	private void ProgressHandler(float progress) {
		progressBar.value = progress;
		// Progress is scaled and floored, so 0.456 shows as 45% and 0.999 shows as 99%.
		percetangeField.text = Mathf.FloorToInt(progress*100) + "%";
	}

	/// <summary>
	/// 下載完成
	/// </summary>
	private void DownloadEndHandler() {
		DNMTools.ShowMessage(ConstDataUtil.GetUIText(815));
		Singleton<AssetManager>.Instance.SaveDiff();

        Singleton<UIManager>.Instance.Close(UIName.Loading, false);

		//close
		Singleton<UIManager>.Instance.Close(this, false);
	}

	/// <summary>
	/// 停止下載
	/// </summary>
	private void StopDownload() {
		if (downloader == null) {
			return;
		}
		downloader.OnProgress -= ProgressHandler;
		downloader.OnComplete -= DownloadEndHandler;
		downloader.UnloadAndStop(false);
		downloader = null;

		// SaveDiff runs here as well as in DownloadEndHandler, so it is also called on cancel,
		// hide and close whenever a loader existed.
		Singleton<AssetManager>.Instance.SaveDiff();

        Singleton<UIManager>.Instance.Close(UIName.Loading, false);
	}

	/// <summary>
	/// 關閉下載 UI
	/// </summary>
	private void CloseHandler() {
		// 下載中
		if (downloader != null && downloader.IsRunning) {
			// While the loader is running, asks for confirmation with ConfirmHandler as the accept
			// callback. Otherwise it closes straight away.
			DNMTools.ShowMessage(ConstDataUtil.GetUIText(824), ConstDataUtil.GetUIText(825), ConfirmHandler, ConstDataUtil.GetUIText(826));
		} else {
			ConfirmHandler(null);
		}
	}

	private void ConfirmHandler(GameObject go) {
		StopPrepare();
		StopDownload();
		Singleton<UIManager>.Instance.Close(this, false);
	}
	
}
