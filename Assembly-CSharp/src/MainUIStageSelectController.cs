/*
 * Turns a list of buttons into a horizontally dragged carousel that wraps around at both ends.
 * OnPress records the pointer on a camera-facing plane, and OnDrag shifts every button along x by
 * the pointer's movement. On release, the buttons are respaced 210 apart and the ones past either
 * edge are wrapped to the other side. All of them then spring so that the button nearest the
 * centre lands at x = 0, and only that button keeps its collider. Each frame, LateUpdate moves
 * each button under the left or right clipper by the sign of its x.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using DivinaMProtocol;
using DivinaMProtocol.Common;

public class MainUIStageSelectController : MonoBehaviour
{
    private Transform cachedTransform;

    #region Cached Transform

    public Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = this.transform;
            }

            return cachedTransform;
        }
    }

    #endregion

    public List<Transform> buttonTransforms;
    public Transform leftClipper;
    public Transform rightClipper;
    public UIPanel leftPanel;
    public UIPanel rightPanel;

    private float maxDist; // 最邊界按鈕的位置
    private float buttonGap = 210f;
    private Plane plane;
    private Vector3 startPos;
    private float startTime;
    public float springStrength = 8f;

    private void Start()
    {
        // Half the loop's total width; for example, 5 buttons give 5 × 0.5 × 210 = 525.
        maxDist = (float)buttonTransforms.Count * 0.5f * buttonGap;
    }

    private void LateUpdate()
    {
        // 實現按鈕被左邊和右邊裁切的效果
        for (int i = 0; i < buttonTransforms.Count; i++)
        {
            if (buttonTransforms[i].localPosition.x < 0)
            {
                if (buttonTransforms[i].parent != leftClipper)
                {
                    buttonTransforms[i].parent = leftClipper;
                    // Sent only when the parent actually changes, so each button hears of each
                    // crossing of x = 0 once.
                    buttonTransforms[i].SendMessage("ParentHasChanged");
                }
            }
            else
            {
                if (buttonTransforms[i].parent != rightClipper)
                {
                    buttonTransforms[i].parent = rightClipper;
                    buttonTransforms[i].SendMessage("ParentHasChanged");
                }
            }
        }
    }

    private void OnPress(bool pressed)
    {
        if (!enabled)
        {
            return;
        }

        if (pressed)
        {
            // 停止Spring效果
            for (int i = 0; i < buttonTransforms.Count; i++)
            {
                SpringPosition springPosition = buttonTransforms[i].GetComponent<SpringPosition>();
                if (springPosition != null)
                {
                    // Stops any running snap so that it does not fight the drag.
                    springPosition.enabled = false;
                }
            }

            startTime = Time.time;
            startPos = CachedTransform.InverseTransformPoint(UICamera.lastHit.point);
            // The press point is converted into this transform's local space and multiplied by its
            // scale, matching how OnDrag measures the current point.
            startPos = new Vector3(startPos.x * CachedTransform.localScale.x, startPos.y * CachedTransform.localScale.y, startPos.z);
            Transform trans = UICamera.currentCamera.transform;
            // Plane through the hit point facing the camera; OnDrag raycasts against it to follow
            // the finger.
            plane = new Plane(trans.rotation * Vector3.back, UICamera.lastHit.point);
        }
        else
        {
            // 滑鼠放開後執行的效果

            //是否快速滑動, 如果是的話不做spring到正中間的效果
            float endTime = Time.time;
            float touchDuration = endTime - startTime;
            // A press and release under 0.01 s ends here without respacing or snapping.
            if (touchDuration < 0.01)
            {
                return;
            }

            float minDist = float.PositiveInfinity; // 最近的按鈕
            float finalXPos = 0f;   // 最後要回去的位置
            Transform finalButtonTransform = null;

            for (int i = 0; i < buttonTransforms.Count; i++)
            {
                float dist = Mathf.Abs(buttonTransforms[i].localPosition.x);
                // The button with the smallest |x| becomes the snap target; its pre-layout x is
                // the amount every button is shifted by.
                if (Mathf.Abs(buttonTransforms[i].localPosition.x) < minDist)
                {
                    minDist = dist;
                    finalXPos = buttonTransforms[i].localPosition.x;
                    finalButtonTransform = buttonTransforms[i];
                }
            }

            buttonTransforms.Sort(SortByXPos);

            // 把按鈕的位置排整齊
            for (int i = 1; i < buttonTransforms.Count; i++)
            {
                // Spacing is rebuilt from the leftmost button; for example, a leftmost button at
                // -400 puts the next ones at -190, 20 and 230.
                buttonTransforms[i].localPosition = buttonTransforms[i - 1].localPosition + new Vector3(buttonGap, 0, 0);
            }

            // 當按鈕超過一定值後會換位置
            for (int i = 0; i < buttonTransforms.Count; i++)
            {
                if (buttonTransforms[i].localPosition.x < -maxDist)
                {
                    // Wraps by one full loop width; with 5 buttons, x = -610 becomes -610 + 1050 =
                    // 440.
                    buttonTransforms[i].localPosition = new Vector3(buttonTransforms[i].localPosition.x + buttonGap * buttonTransforms.Count, 0, 0);
                }
                else if (buttonTransforms[i].localPosition.x > maxDist)
                {
                    buttonTransforms[i].localPosition = new Vector3(buttonTransforms[i].localPosition.x - buttonGap * buttonTransforms.Count, 0, 0);
                }

                // 開啟按紐的collider
                if (buttonTransforms[i] == finalButtonTransform)
                {
                    buttonTransforms[i].collider.enabled = true;
                }
                else
                {
                    buttonTransforms[i].collider.enabled = false;
                }

                // Every button targets its position minus finalXPos, so the whole row moves by the
                // same amount and the chosen button lands at the centre.
                SpringPosition.Begin(buttonTransforms[i].gameObject, buttonTransforms[i].localPosition - new Vector3(finalXPos, 0, 0), springStrength);
            }
        }
    }

    private void OnDrag(Vector2 delta)
    {
        if (!base.enabled)
        {
            return;
        }

        Ray ray = UICamera.currentCamera.ScreenPointToRay((Vector3)UICamera.currentTouch.pos);
        float dist = 0f;
        // If the ray misses the plane, nothing moves for this event.
        if (plane.Raycast(ray, out dist))
        {
            Vector3 currentPos = CachedTransform.InverseTransformPoint(ray.GetPoint(dist));
            currentPos = new Vector3(currentPos.x * CachedTransform.localScale.x, currentPos.y * CachedTransform.localScale.y, currentPos.z);
            Vector3 offset = currentPos - startPos;

            for (int i = 0; i < buttonTransforms.Count; i++)
            {
                // Only x is moved, and y and z are forced to 0; startPos is then advanced so the
                // next event applies only new movement.
                buttonTransforms[i].localPosition = new Vector3(buttonTransforms[i].localPosition.x + offset.x, 0, 0);
            }

            startPos = currentPos;
        }
    }

    private int SortByXPos(Transform a, Transform b)
    {
        Vector3 t = a.localPosition;
        // Ascending x order, so index 0 is the leftmost button.
        return t.x.CompareTo(b.localPosition.x);
    }
}
