/*
 * Builds the stage-select screen for the stage held in the static StageData. Start falls back to
 * stage row 900001 when no stage is set and loads the background prefab named by the stage's first
 * scene. After waiting for the end of the frame, CreateNode lays out one node per stage and marks
 * the completed and current stages, then Show activates the group and attaches the background. On
 * the first stage a three-second timer checked in Update loads the next scene automatically. The
 * static response handlers run DoBattle with StageData and then load the next scene in build
 * order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DivinaMProtocol.Battle;
using Galnevia.Common;

public class EnterSelectBattleScene : Singleton<EnterSelectBattleScene>
{
	public GameObject groupObject;
	public GameObject PanelAnchor;
	public GameObject GridObj;
	public GameObject BackgroundPrefab;
	public GameObject backButton;

	/// <summary>
	/// These fields are static, so their values outlive this object and scene loads. CurStage is
	/// the zero-based index of the current stage; CreateNode recomputes NextStage and LastStage.
	/// </summary>
	public static STAGE StageData = null;
	public static int CurStage = 0;
	public static int NextStage = 1;
	public static int LastStage = 1;
	protected GameObject loadedBackground;
	protected CCountDownTimer AutoStartTimer = null;
	protected SelectScene ScpSelectScene = null;
	protected UIButton BtnStart = null;

	private IEnumerator Start()
	{
        if (null == StageData)
            StageData = ConstDataUtil.GetRowData<STAGE>(900001);

		if( null == StageData )
		{
			Debug.Log("StageData = null");
			yield break;
		}

		SCENE SceneData = ConstDataUtil.GetRowData<SCENE>(StageData.n_SCENE_ID_1);
		if( null == SceneData )
			yield break;
		if( SceneData.s_MODLE_ID.Length <= 0 )
			yield break;

		BackgroundPrefab = Resources.Load("Background/"+SceneData.s_MODLE_ID) as GameObject;

		yield return new WaitForEndOfFrame();

		CreateNode();
		Show();
	}

	public void Show()
	{
		NGUITools.SetActive(groupObject, true);
		LoadPrefab();
	}

	public void CreateNode()
	{
		int nMax = StageData.n_STAGE_NUM;
		GameObject LeftStageNode = null;
		GameObject RightStageNode = null;
		
		GameObject CurStageNode = null;
		List<GameObject> CompleteNodeList = new List<GameObject>();

		// Example: CurStage 2 with 5 stages gives NextStage 3 and LastStage 5. On the last stage
		// (CurStage 4), NextStage keeps its previous value.
		if(CurStage + 1 <= nMax)
			NextStage = CurStage + 1;
		LastStage = nMax;
		for (int i = 0; i < nMax; ++i)
		{
			GameObject StageNodePrefab = Resources.Load("SelectScene/Panel - Node") as GameObject;
			if(null == StageNodePrefab)
				continue;
			
			GameObject StageNode =  NGUITools.AddChild(GridObj, StageNodePrefab);
			if( null == LeftStageNode)
				LeftStageNode = StageNode;

			if( i < CurStage)
				CompleteNodeList.Add(StageNode);
			if( i == CurStage)
			{
				CurStageNode = StageNode;
				// The scene column is chosen by the current stage's one-based number, so CurStage
				// 2 reads n_SCENE_ID_3 from the STAGE row.
				string SceneIdIndex = string.Format("n_SCENE_ID_{0}", i+1);
				DataRow StageDataRow = ConstDataReader.Instance.GetRow("STAGE", StageData.n_ID);
				if (null != StageDataRow)
				{
					int nSceneId = StageDataRow.Field<int>(SceneIdIndex);
					if( 0 < nSceneId)
					{
						BtnStart = DnmAI.DnmAIModule.GetComponent<UIButton>("Button - Start");
						if (null != BtnStart)
						{
							ScpSelectScene = BtnStart.GetComponent<SelectScene>();
							if (null != ScpSelectScene)
							{
								// The id is written to the static SelectScene field, not to the
								// component that was found; finding the component only gates the
								// write.
								SelectScene.m_nSceneID = nSceneId;
							}
						}

						UILabel TitleLabel = DnmAI.DnmAIModule.GetComponent<UILabel>("Panel - Title");
						if (null != TitleLabel)
						{
							// Example: scene id 1200003 gives counter 3 and title row 50300003, so
							// only the last five digits of the scene id select the title.
							int nCounter = nSceneId%100000;
							int nIndex = 50300000 + nCounter;
							SCENE_NAME TitleData = ConstDataUtil.GetRowData<SCENE_NAME>(nIndex);
							if (null != TitleData)
								TitleLabel.text = TitleData.s_NAME;
						}
					}
				}
			}
			RightStageNode = StageNode;
		}

		UIGrid grid = GridObj.GetComponent<UIGrid>();
		grid.Reposition();


		if( null != CurStageNode)
		{
			GameObject CurNodePrefab = Resources.Load("SelectScene/Panel - CurNode") as GameObject;
			GameObject CurStageObject =  NGUITools.AddChild(CurStageNode, CurNodePrefab);
			Vector3 kPos = CurStageObject.transform.localPosition;
			// The current marker here and the completion markers below are each shifted 5 units
			// along negative z from their prefab positions, keeping them layered apart from their
			// node.
			CurStageObject.transform.localPosition = new Vector3(kPos.x , kPos.y , kPos.z - 5.0f);

			if (CurStage == 0) // 최초 스테이지
			{
				// Only the first stage starts automatically: the start button is hidden, and
				// Update loads the next scene when this timer ends.
				AutoStartTimer = new CCountDownTimer( 3.0f);
				AutoStartTimer.m_fSecOnce = 3.0f;
				if (null != BtnStart)
					NGUITools.SetActive(BtnStart.gameObject, false);
			}
		}

		foreach (GameObject StageNode in CompleteNodeList)
		{
			if( null == StageNode)
				continue;
			
			GameObject CompleteNodePrefab = Resources.Load("SelectScene/Panel - CompleteNode") as GameObject;
			GameObject StageCompleteNode =  NGUITools.AddChild(StageNode, CompleteNodePrefab);
			Vector3 kPos =  StageCompleteNode.transform.localPosition;
			StageCompleteNode.transform.localPosition = new Vector3(kPos.x , kPos.y , kPos.z - 5.0f);
			
		}

		// With two or more stages, a link sprite is stretched horizontally to the distance between
		// the first and last node and placed at the first node's x. For example, nodes at -200 and
		// 200 give a scale of 400 by 14 at x -200.
		if (nMax > 1)
		{
			float fLeft = null == LeftStageNode ? 0.0f : LeftStageNode.transform.localPosition.x;
			float fRight = null == RightStageNode ? 0.0f : RightStageNode.transform.localPosition.x;
			float fWidth  = Mathf.Abs(fRight - fLeft);

			GameObject LinkObj =  Resources.Load("SelectScene/Sprite - Link") as GameObject;
			GameObject LinkNode =  NGUITools.AddChild(PanelAnchor, LinkObj);
			Vector3 kPos = LinkNode.transform.localPosition;
			LinkNode.transform.localScale = new Vector3(fWidth, 14.0f, LinkNode.transform.localScale.z);
			LinkNode.transform.localPosition = new Vector3(fLeft, kPos.y, kPos.z);
		}
	}

	public void Hide()
	{
		NGUITools.SetActive(groupObject, false);

		if (loadedBackground != null)
		{
			Destroy(loadedBackground);
		}
	}

	void LoadPrefab()
	{
		if (BackgroundPrefab)
		{
			loadedBackground = NGUITools.AddChild(groupObject, BackgroundPrefab);
			GameObject UIGameObject = GameObject.Find("Panel - Layer 1"); // 우선 UI 숨긴다.
			
			if (UIGameObject)
			{
				UIGameObject.SetActive(false);
			}

			if (loadedBackground != null)
			{
				Vector3 kPos = loadedBackground.transform.localPosition;
				loadedBackground.transform.localPosition = new Vector3( kPos.x, kPos.y - 135.0f, kPos.z);
			}
			
			Debug.Log("Load Background Prefab Success");
		}
		else
		{
			Debug.Log("Load Background Prefab Fail");
		}
	}

	void Update()
	{
		if( null == AutoStartTimer)
			return;

		AutoStartTimer.Update(-1f);
		// The scene loads only if the start button carried a SelectScene component.
		if (AutoStartTimer.IsEnd)
		{
			if (null != ScpSelectScene)
				SelectScene.DoCmd();
		}
	}

    public static void OnBattleStartRes(ServerServiceEvent evt)
    {
		ScenearioListViewController.bIsSelect = false;
        // Success means a BattleStartRes whose result is success_EnterBattleScene; anything else,
        // including null data, takes the error path.
        if (evt.data != null && evt.data is BattleStartRes && DivinaMProtocol.Response_Result.success_EnterBattleScene == (evt.data as BattleStartRes).iResultValue)
        {

            BattleStartRes res = evt.data as BattleStartRes;
            ModuleBase<WorldModule>.Instance.DoBattle(StageData);
			Debug.Log("OnBattleStartRes()...............OK");
            // 다음 씬 로딩.
			UIWindowManager.ClearWindowStack();
			Application.LoadLevel(Application.loadedLevel + 1);

			Debug.Log(res.iResultValue.ToString());
        }
		else
		{
			Debug.Log("OnBattleStartRes()...............Error");
			BattleStartRes res = evt.data as BattleStartRes;
			
			if (null != res && DivinaMProtocol.Response_Result.err_DailyAllowance == res.iResultValue)
			{
				// 예기지 않은 다른 기기에서의 스테이지 완료임으로 해당 스테이지 리스트를 최신 정보로 갱신
				ModuleBase<WorldModule>.Instance.SendCommand(new DailyStageRecordReq(), null);
			}
		}
    }

	/// <summary>
	/// Follows the same success path as OnBattleStartRes, but assumes the result succeeded and
	/// never checks its value.
	/// </summary>
	public static void BattleStartSuccess(BattleStartRes res)
	{
		Debug.Log("Battle Start Success");
		ScenearioListViewController.bIsSelect = false;
		ModuleBase<WorldModule>.Instance.DoBattle(StageData);
		Debug.Log("OnBattleStartRes()...............OK");
		// 다음 씬 로딩.
		UIWindowManager.ClearWindowStack();
		Application.LoadLevel(Application.loadedLevel + 1);
		
		Debug.Log(res.iResultValue.ToString());
	}
}
