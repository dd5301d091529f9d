/*
 * Loading overlay whose blocking mask is hidden when OnShow receives true; a null argument counts
 * as false.
 */
using UnityEngine;

public class LoadingController : UIView {

	/// <summary>
	/// 黒屏
	/// </summary>
	public GameObject mask;

	protected override void Awake() {
		base.Awake ();
	}

	private bool isNoBlock = false;

	protected override void OnShow(object info) {
		bool noBlock = info != null ? (bool)info : false;

		// isNoBlock only ever changes from false to true. Once a show passes true, the mask stays
		// hidden on every later show.
		if(!isNoBlock && isNoBlock != noBlock) isNoBlock = noBlock;

		NGUITools.SetActive (mask, !isNoBlock);
	}

	protected override void OnReset() {
	}



	#region IUIObject implementation

	public override bool IsTransiting {
		get {
			if(HideEffect != null && HideEffect.IsRunning)
				return false;
			return base.IsTransiting;
		}
	}

	#endregion
}
