/*
 * Tweens a float that is stored only in this component and handed to the onUpdate callback on each
 * step, so callers drive their own display from it. Begin always counts up from zero toward the
 * given target.
 */
using UnityEngine;
using System;


    /// <summary>
    /// 自定义TWeener，用于将一个float值，渐变到指定值
    /// 并在每一次进行数值调整时，调用OnUpdate的回调
    /// </summary>
    [AddComponentMenu("NGUI/Tween/TweenFloat")]
    public class TweenFloat : UITweener
    {
        /// <summary>
        /// 变化前的数值
        /// </summary>
        public float from;
        /// <summary>
        /// 变化目标数值
        /// </summary>
        public float to;

        private float mFloatNumber;

        /// <summary>
        /// 当前数值
        /// </summary>
        public float FloatNumber
        {
            get
            {
                return mFloatNumber;
            }
        }
        /// <summary>
        /// 当前数值变化时调用的回调
        /// </summary>
        public System.Action<float> onUpdate;

        protected override void OnUpdate(float factor, bool isFinished)
        {
            // The value is stored before onUpdate runs, so FloatNumber already matches the
            // callback's argument.
            mFloatNumber = from * (1f - factor) + to * factor;
            if (onUpdate != null)
            {
                onUpdate(mFloatNumber);
            }
        }
        /// <summary>
        /// 开始渐变一个float值
        /// </summary>
        /// <param name="go">需要起的TWter的物体</param>
        /// <param name="duration">持续的时间</param>
        /// <param name="newPoint">目标数值</param>
        static public TweenFloat Begin(GameObject go, float duration, float newPoint)
        {
            TweenFloat c = UITweener.Begin<TweenFloat>(go, duration);
            // Begin ignores any earlier FloatNumber; e.g. Begin(go, 1, 50) counts from 0 to 50
            // even if a previous run ended at 30.
            c.from = 0;
            c.to = newPoint;
            // A duration of zero or less delivers newPoint through one immediate Sample and
            // disables the tweener.
            if (duration <= 0f)
            {
                c.Sample(1f, true);
                c.enabled = false;
            }

            return c;
        }


    }
