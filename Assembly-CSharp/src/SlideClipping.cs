/*
 * Swaps the content shown in a clipped NGUI panel, either by jumping the content in or out of the
 * clip area at once or by running a slide-out, data swap and slide-in sequence. Setting data
 * drives a small state machine: NextSlideControl dispatches on m_nextProgress, and each step sets
 * the next state before calling back in. The slide-out step resumes from SlideEndEvent once the
 * spring movement finishes. ForceOut, ForceIn, SlideOut and SlideIn all move content through
 * MoveToPosition, which either shifts the transform and the clip offset in opposite directions or
 * hands a target to the SpringPanel, whose finish raises MoveEndEvent. m_allowAssignData locks out
 * new data while a sequence runs, and Stop drops the pending handlers and releases that lock.
 */
using UnityEngine;
using System;

/// <summary>
/// for UIPanel sliding migration
/// </summary>
public class SlideClipping : MonoBehaviour
{
    /// <summary>
    /// Raised only by MoveToPosition and FinishHandler around tweened moves; instant moves raise
    /// neither.
    /// </summary>
    protected event Action MoveStartEvent;
    protected event Action MoveEndEvent;
    /// <summary>
    /// Raised by SlideOut and SlideIn and by their end handlers, so one swap through data raises
    /// each of these twice: once for the slide-out and once for the slide-in.
    /// </summary>
    public event Action SlideStartEvent;
    public event Action SlideEndEvent;
    /// <summary>
    /// Raised after m_data is stored, both in the simple mode and by DataChange.
    /// </summary>
    public event Action SwitchDataEvent;
    /// <summary>
    /// movement magnitude of UIPanel clipping region
    /// </summary>
    public float springStrength = 25.0f;
    /// <summary>
    /// whether is running slide
    /// </summary>
    public bool IsRunning { get { return springPanel.enabled; } }
    /// <summary>
    /// which side care slideEntry
    /// </summary>
    public SlideEntry slideEntry = SlideEntry.Bottom;
    /// <summary>
    /// whether enable slide-in-out flow.
    /// false then use simple content switch mode.
    /// </summary>
    public bool useSlideFlow = true;
    /// <summary>
    /// useSlideFlow flow extension,
    /// true then null data will hide clippingPanel.
    /// </summary>
    public bool hideWhenNull = true;
    private SpringPanel m_springPanel;
    public SpringPanel springPanel
    {
        get
        {
            if (m_springPanel == null)
            {
                m_springPanel = this.GetComponent<SpringPanel>();
            }
            if (m_springPanel == null)
            {
                // A newly added SpringPanel is disabled at once so it cannot move the panel before
                // MoveToPosition gives it a target; its enabled flag is also what IsRunning
                // reports.
                m_springPanel = gameObject.AddComponent<SpringPanel>();
                m_springPanel.enabled = false;
            }
            return m_springPanel;
        }
    }
    private UIPanel m_panel;
    public UIPanel panel
    {
        get
        {
            if (m_panel == null)
            {
                m_panel = this.GetComponent<UIPanel>();
            }
            return m_panel;
        }
    }

    /// <summary>
    /// Current content, compared by reference in SlideStarter.
    /// </summary>
    private object m_data;
    private SlideNextProgress m_nextProgress;
    /// <summary>
    /// when the slide-flow-start for assign new data and others
    /// can not setting the data,
    /// will resetting in the flow end
    /// </summary>
    private bool m_allowAssignData = true;
    /// <summary>
    /// False from the Start step until the SlideIn step begins or Stop runs; values assigned to
    /// data in that window are ignored.
    /// </summary>
    public bool allowAssignData { get { return m_allowAssignData; } }
    /// <summary>
    /// temp the data when wait-slide-out-end,
    /// cache will change to this data.
    /// </summary>
    private object m_tempData;
    public void Awake()
    {
    }
    /// <summary>
    /// contents data or null ,
    /// will cause slide flow or hide panel.
    /// </summary>
    public object data
    {
        get { return m_data; }
        set
        {
            // Simple mode stores the value, notifies, then jumps the content in or out without
            // tweening; the assignment lock is not checked here.
            if (!useSlideFlow)// use simple switch data flow
            {
                m_data = value;
                if (SwitchDataEvent != null)
                {
                    SwitchDataEvent();
                }

                // Null with hideWhenNull jumps out; anything else, including null when
                // hideWhenNull is false, jumps in.
                if (m_data == null && hideWhenNull)
                {
                    ForceOut();
                }
                else
                {
                    ForceIn();
                }
                return;
            }

            // else use slide switch data flow
            if (!m_allowAssignData)
            {
                return;
            }
            m_nextProgress = SlideNextProgress.Start;
            NextSlideControl(value);
        }
    }
    /// <summary>
    /// Runs the step named by m_nextProgress; a full swap goes Start, SlideOut, DataChange,
    /// SlideIn, and only the SlideOut step waits for a movement to end. a_data carries the incoming
    /// value into Start and DataChange and is unused by the other steps.
    /// </summary>
    private void NextSlideControl(object a_data = null)
    {
        switch (m_nextProgress)
        {
            case SlideNextProgress.Start:
                m_allowAssignData = false;
                SlideStarter(a_data);
                break;
            case SlideNextProgress.SlideOut:
                // Subscribing before SlideOut matters: if the content is already out, the move has
                // zero length and the end events fire inside SlideOut itself.
                SlideEndEvent += OnProgressSlideOutEnd;
                SlideOut();
                break;
            case SlideNextProgress.DataChange:
                DataChange(a_data);
                break;
            case SlideNextProgress.SlideIn:
                // With hideWhenNull, null data stays hidden after DataChange instead of sliding
                // in.
                if (m_data != null || !hideWhenNull)
                {
                    SlideIn();
                }
                // The lock is lifted as soon as the slide-in starts, not when it ends, so a new
                // value can be taken while the content is still moving.
                m_allowAssignData = true;
                break;
        }
    }
    /// <summary>
    /// With hideWhenNull set, there are three paths. Going from null to data skips the slide-out
    /// and goes straight to DataChange. Going from data to a different value, including null,
    /// caches it in m_tempData and slides out first. Going from null to null, or assigning the same
    /// object again, moves nothing and unlocks.
    /// </summary>
    private void SlideStarter(object a_data)
    {
        if (hideWhenNull)
        {
            if (m_data == null && a_data != null)// slide-in-in flow
            {
                m_nextProgress = SlideNextProgress.DataChange;
                NextSlideControl(a_data);
            }
            else if (m_data != null && m_data != a_data)// swapdata data flow
            {
                m_tempData = a_data;
                m_nextProgress = SlideNextProgress.SlideOut;
                NextSlideControl(null);
            }
            else // slide-in-out flow
            {
                m_allowAssignData = true;
            }
        }
        else
        {
            // Without hideWhenNull every assignment slides out and back in, even for the same
            // object or null.
            m_tempData = a_data;
            m_nextProgress = SlideNextProgress.SlideOut;
            NextSlideControl(null);
        }
    }

    /// <summary>
    /// right now to slide out
    /// </summary>
    public void ForceOut()
    {
        // Each vector includes the current clip offset, so the move always ends at a fixed offset:
        // Top leaves clipOffset.y at -w, Bottom at +w, Left leaves clipOffset.x at +z and Right at
        // -z. For example, Bottom with height 200 and offset 0 moves the content down 200 and sets
        // offset.y to 200; calling again builds a zero vector and does nothing.
        switch (slideEntry)
        {
            case SlideEntry.Top:
                MoveToPosition(new Vector3(0, panel.clipOffset.y + panel.baseClipRegion.w), false);
                break;
            case SlideEntry.Bottom:
                MoveToPosition(new Vector3(0, panel.clipOffset.y - panel.baseClipRegion.w), false);
                break;
            case SlideEntry.Left:
                MoveToPosition(new Vector3(panel.clipOffset.x - panel.baseClipRegion.z, 0), false);
                break;
            case SlideEntry.Right:
                MoveToPosition(new Vector3(panel.clipOffset.x + panel.baseClipRegion.z, 0), false);
                break;
        }
    }

    /// <summary>
    /// right now move to show panel
    /// </summary>
    public void ForceIn()
    {
        // The relative move equals the current offset, so clipOffset returns to (0,0); e.g. offset
        // (0,200) moves the transform up 200.
        MoveToPosition(new Vector3(panel.clipOffset.x, panel.clipOffset.y), false);
    }
    /// <summary>
    /// move content out with slide
    /// </summary>
    public void SlideOut()
    {
        //SlideStart
        if(this.SlideStartEvent!=null)
        {
            SlideStartEvent();
        }

        // Same targets as ForceOut but animated; SlideOutEnd detaches itself when the spring
        // reports the end.
        MoveEndEvent += SlideOutEnd;
        switch (slideEntry)
        {
            case SlideEntry.Top:
                MoveToPosition(new Vector3(0, panel.clipOffset.y + panel.baseClipRegion.w), true);
                break;
            case SlideEntry.Bottom:
                MoveToPosition(new Vector3(0, panel.clipOffset.y - panel.baseClipRegion.w), true);
                break;
            case SlideEntry.Left:
                MoveToPosition(new Vector3(panel.clipOffset.x - panel.baseClipRegion.z, 0), true);
                break;
            case SlideEntry.Right:
                MoveToPosition(new Vector3(panel.clipOffset.x + panel.baseClipRegion.z, 0), true);
                break;
        }
    }

    /// <summary>
    /// slide-out movement finished
    /// </summary>
    private void SlideOutEnd()
    {
        MoveEndEvent -= SlideOutEnd;
        //SlideEnd
        if (SlideEndEvent != null)
        {
            SlideEndEvent();
        }
    }
    private void OnProgressSlideOutEnd()
    {
        // One-shot: removing itself first keeps the SlideEndEvent raised after the slide-in from
        // starting another data change.
        SlideEndEvent -= OnProgressSlideOutEnd;
        m_nextProgress = SlideNextProgress.DataChange;
        NextSlideControl(m_tempData);
    }
    /// <summary>
    /// slide-out completion and set new contents
    /// </summary>
    protected void DataChange(object a_data)
    {
        // In the swap path this runs after the slide-out, so SwitchDataEvent listeners rebuild the
        // contents while they are out of view.
        m_data = a_data;
        m_tempData = null;
        if (SwitchDataEvent != null)
        {
            SwitchDataEvent();
        }
        //overriding the contents
        m_nextProgress = SlideNextProgress.SlideIn;
        NextSlideControl();
    }

    /// <summary>
    /// contents refresh ,them slide-in-1-content.
    /// </summary>
    public void SlideIn()
    {
        //SlideStart
        if (this.SlideStartEvent != null)
        {
            SlideStartEvent();
        }

        switch (slideEntry)
        {
            case SlideEntry.Top:
                //slide in top, means this panel clip out object with moving top to bottom.
                ForceOut();
                MoveEndEvent += SlideInEnd;
                // After ForceOut, clipOffset.y is -w for Top or +w for Bottom, so this relative
                // move springs the offset back to 0; e.g. Bottom with height 200 moves the
                // transform up 200.
                MoveToPosition(new Vector3(0, panel.clipOffset.y), true);
                break;
            case SlideEntry.Bottom:
                ForceOut();
                MoveEndEvent += SlideInEnd;
                MoveToPosition(new Vector3(0, panel.clipOffset.y), true);
                break;
            case SlideEntry.Left:
                ForceOut();
                MoveEndEvent += SlideInEnd;
                MoveToPosition(new Vector3(panel.clipOffset.x, 0), true);
                break;
            case SlideEntry.Right:
                ForceOut();
                MoveEndEvent += SlideInEnd;
                MoveToPosition(new Vector3(panel.clipOffset.x, 0), true);
                break;
        }
    }
    private void SlideInEnd()
    {
        MoveEndEvent -= SlideInEnd;
        //SlideEnd
        if (SlideEndEvent != null)
        {
            SlideEndEvent();
        }
    }


    /// <summary>
    /// An instant move adds a_relative to the transform and subtracts it from clipOffset, so the
    /// clip area stays in place while what it shows shifts. A tweened move gives SpringPanel the
    /// absolute target position and raises MoveEndEvent through FinishHandler when the spring
    /// stops.
    /// </summary>
    protected void MoveToPosition(Vector3 a_relative, bool a_useTween)
    {
        // A zero instant move does nothing. A zero tweened move still raises MoveStartEvent and
        // MoveEndEvent at once, so handlers such as SlideOutEnd complete the sequence even when
        // nothing moves.
        if (a_relative == Vector3.zero)
        {
            if (a_useTween)// onAllFinish
            {
                if (MoveStartEvent != null)
                {
                    MoveStartEvent();
                }
                if (MoveEndEvent != null)
                {
                    MoveEndEvent();
                }
            }
            return;
        }
        // Stopping the spring and detaching FinishHandler first means an interrupted tween never
        // reports its own end, and the -= before += keeps a single subscription.
        springPanel.enabled = false;
        springPanel.onFinished -= FinishHandler;
        Vector3 pos = panel.cachedTransform.localPosition + a_relative;

        if (a_useTween)
        {
            if (MoveStartEvent != null)
            {
                MoveStartEvent();
            }
            springPanel.target = pos;
            springPanel.strength = springStrength;
            springPanel.onFinished += FinishHandler;
            springPanel.enabled = true;
        }
        else// ChangePosition instant
        {
            this.transform.localPosition += a_relative;
            Vector2 offset = panel.clipOffset;
            offset.x -= a_relative.x;
            offset.y -= a_relative.y;
            panel.clipOffset = offset;
        }
    }
    private void FinishHandler()
    {
        springPanel.onFinished -= FinishHandler;
        if (MoveEndEvent != null)
        {
            MoveEndEvent();
        }
    }
    /// <summary>
    /// Halts any spring move, detaches all four handlers this class attaches during a sequence,
    /// then unlocks assignment; the content stays where the spring left it, and m_data and
    /// m_tempData keep their values.
    /// </summary>
    public void Stop()
    {
        springPanel.enabled = false;
        springPanel.onFinished -= FinishHandler;
        MoveEndEvent -= SlideOutEnd;
        MoveEndEvent -= SlideInEnd;
        SlideEndEvent -= OnProgressSlideOutEnd;
        m_allowAssignData = true;
    }
}
