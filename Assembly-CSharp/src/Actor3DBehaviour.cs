/*
 * Drives an actor's model from commands sent through its AI adapter. DoCommand records the current
 * command: a move command stores its target and lets Update walk there frame by frame, and a dead
 * command hides the life bar and calls OnFinish after DEAD_SEC. Clicks on the model go to the
 * battle UI by creature id, and the life bar mirrors the creature's HP.
 */
using System.Collections;
using UnityEngine;
using DnmAI;

/// <summary>
/// An actor's model on the field, kept as plain state: its look, the command it plays and its life
/// bar. A move command runs the actor to its point at moveSpeed; a dead command
/// calls its OnFinish once the death has played.
/// </summary>
public class Actor3DBehaviour : MonoBehaviour
{
    public const float MOVE_RATE = 5f;      // field units per second at speed 1
    public const float DEAD_SEC = 1f;
    /// <summary>
    /// Walkable ground bounds: x in [-40, 40], z in [-15, 30].
    /// </summary>
    private const float FIELD_X = 40f, FIELD_Z_MIN = -15f, FIELD_Z_MAX = 30f;

    public float moveSpeed = 1f;
    public TimerBar m_LifeBar = null;
    public Transform m_HPBarTrans = null;
    public GameObject m_shadow = null;
    public GameObject m_HurtTextObj = null;
    public DnmAIStateMachine m_Machine = null;
    public ActorCommandType m_CurCommand = ActorCommandType.Idle;
    /// <summary>
    /// The y component holds the ground z coordinate, matching ActorMoveCommand's (x, z).
    /// </summary>
    private Vector2 m_vMoveTarget;

    public Transform CachedTransform { get { return transform; } }
    public int ActorGrade { get; private set; }
    public string ActorModelName { get; private set; }
    public int ActorGender { get; private set; }
    public int ActorWeaponID { get; private set; }

    /// <summary>Keeps the point inside the walkable ground.</summary>
    public static Vector3 FixedTouchPoint(Vector3 vFrom, Vector3 vTo)
    {
        // Clamps x and z separately and keeps y; for example, (50, 2, -20) becomes (40, 2, -15).
        return new Vector3(Mathf.Clamp(vTo.x, -FIELD_X, FIELD_X), vTo.y, Mathf.Clamp(vTo.z, FIELD_Z_MIN, FIELD_Z_MAX));
    }

    public void SetAvatar(Creature.CCreature.CAvatar avatar)
    {
        InitAvatar(avatar.m_nGrade, avatar.m_sAtlasName, avatar.m_nGender, avatar.m_nWeaponID);
    }

    public void InitAvatar(int nGrade, string sModel, int nGender, int nWeaponID)
    {
        ActorGrade = nGrade;
        ActorModelName = sModel;
        ActorGender = nGender;
        ActorWeaponID = nWeaponID;
    }

    void SetModelName(string sModel)
    {
        ActorModelName = sModel;
    }

    void SetActorGrade(int nGrade)
    {
        ActorGrade = nGrade;
    }

    public void SetListenEvent(GameObject obj)
    {
        UIEventListener.Get(obj).onClick += OnClickActor;
    }

    private void OnClickActor(GameObject obj)
    {
        // Clicks are forwarded only once the model is bound to a creature with a positive id.
        if (m_Machine != null && m_Machine.MyCreatureID > 0)
        {
            Singleton<BattleUIController>.Instance.ClickActorModel(m_Machine.MyCreatureID);
        }
    }

    public void AddMoveEffect(string sFx)
    {
    }

    public void UpdateLifeBar(bool bShow)
    {
        // The bar needs all three references; otherwise the update is silently skipped.
        if (m_LifeBar != null && m_Machine != null && m_Machine.MyCreature != null)
        {
            m_LifeBar.SetValue(m_Machine.MyCreature.HP, bShow);
        }
    }

    public void ShowHurtText(string sText)
    {
    }

    public void OnReCreate()
    {
        // Going back to Idle stops any move that was under way in Update.
        m_CurCommand = ActorCommandType.Idle;
        UpdateLifeBar(true);
    }

    /// <summary>Only the model stays in view (the result screen shows it alone).</summary>
    public void HideOther()
    {
        if (m_LifeBar != null)
        {
            NGUITools.SetActive(m_LifeBar.m_BarObj, false);
        }
        NGUITools.SetActive(m_shadow, false);
    }

    public void DoCommand(ActorCommand cmd)
    {
        // The command type is set before anything else, so any non-move command, including dead,
        // stops walking on the next frame.
        m_CurCommand = cmd.commandType;
        ActorMoveCommand move = cmd as ActorMoveCommand;
        if (move != null)
        {
            m_vMoveTarget = move.targetPosition;
        }
        ActorDeadCommand dead = cmd as ActorDeadCommand;
        if (dead == null)
        {
            return;
        }
        UpdateLifeBar(false);
        // StartCoroutine cannot run on an inactive object, so in that case OnFinish runs at once
        // instead of after the delay.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(PlayDead(dead));
        }
        else if (dead.OnFinish != null)
        {
            dead.OnFinish();
        }
    }

    private IEnumerator PlayDead(ActorDeadCommand cmd)
    {
        // WaitForSeconds counts scaled game time, so a changed time scale stretches or shortens
        // the delay.
        yield return new WaitForSeconds(DEAD_SEC);
        if (cmd.OnFinish != null)
        {
            cmd.OnFinish();
        }
    }

    void Update()
    {
        if (m_CurCommand != ActorCommandType.Move)
        {
            return;
        }
        Vector3 vPos = transform.localPosition;
        // The target is clamped again every frame, and y comes from the current position, so the
        // walk stays on the model's height.
        Vector3 vTo = FixedTouchPoint(vPos, new Vector3(m_vMoveTarget.x, vPos.y, m_vMoveTarget.y));
        Vector3 vDelta = vTo - vPos;
        // For example, moveSpeed 1 × 5 × 0.02 s gives a step of 0.1 units for that frame.
        float fStep = moveSpeed * MOVE_RATE * Time.deltaTime;
        // Snapping once within one step avoids overshooting and jittering around the target;
        // reaching it ends the move as Idle.
        if (vDelta.magnitude <= fStep)
        {
            transform.localPosition = vTo;
            m_CurCommand = ActorCommandType.Idle;
            return;
        }
        transform.localPosition = vPos + vDelta.normalized * fStep;
        // The delta is nonzero here because its length exceeds the step, so the model turns to
        // face its direction of travel.
        transform.localRotation = Quaternion.LookRotation(vDelta);
    }
}
