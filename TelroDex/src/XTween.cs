using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TelroDex.Base;
using TelroDex.Events;
using TelroDex.Singletons;

namespace TelroDex
{
    /// <summary>
    /// 传统补间动画
    /// </summary>
    static class XTween
    {
        /// <summary>
        /// 文字向上移动并淡化
        /// </summary>
        /// <param name="text">对应文本</param>
        /// <param name="time">需要多少时间</param>
        /// <param name="distance">需要移动的距离</param>
        public static void TextUpAndFade(this Text text, float time, float distance)
        {
            SingletonMono<EventCenter>.Instance.StartCoroutine(TweenIE.IETextUpAndFade(text, time, distance));
        }

        /// <summary>
        /// 一个Float转到另一个Float
        /// </summary>
        /// <param name="start">起点</param>
        /// <param name="end">终点</param>
        /// <param name="time">需要的时间</param>
        /// <param name="callback">每帧执行的回调事件，返回Float</param>
        /// <param name="endAction">执行完毕后回调</param>
        public static void To(this float start, float end, float time, Action<float> callback, UnityAction endAction = null)
        {
            SingletonMono<EventCenter>.Instance.StartCoroutine(TweenIE.IEFloatTo(start, end, time, callback, endAction));
        }

        /// <summary>
        /// 一个Vector2转到另一个Vector2
        /// </summary>
        /// <param name="start">起点</param>
        /// <param name="end">终点</param>
        /// <param name="time">需要的时间</param>
        /// <param name="callback">每帧执行的回调事件，返回Vector2</param>
        /// <param name="endAction">执行完毕后回调</param>
        public static void To(this Vector2 start, Vector2 end, float time, Action<Vector2> callback, UnityAction endAction = null)
        {
            SingletonMono<EventCenter>.Instance.StartCoroutine(TweenIE.IEVector2To(start, end, time, callback, endAction));
        }

        /// <summary>
        /// 一个Vector3转到另一个Vector3
        /// </summary>
        /// <param name="start">起点</param>
        /// <param name="end">终点</param>
        /// <param name="time">需要的时间</param>
        /// <param name="callback">每帧执行的回调事件，返回Vector3</param>
        /// <param name="endAction">执行完毕后回调</param>
        public static void To(this Vector3 start, Vector3 end, float time, Action<Vector3> callback, UnityAction endAction = null)
        {
            SingletonMono<EventCenter>.Instance.StartCoroutine(TweenIE.IEVector3To(start, end, time, callback, endAction));
        }

        /// <summary>
        /// 移动到制定目标（直线）
        /// </summary>
        /// <param name="tran">需要移动的Transform</param>
        /// <param name="endAction">执行完毕后回调</param>
        /// <param name="time">需要的时间</param>
        /// <param name="end">移动到需要的坐标</param>
        public static void MoveTo(this UnityEngine.Transform tran, UnityEngine.Vector3 end, float time, UnityAction endAction = null)
        {
            SingletonMono<EventCenter>.Instance.StartCoroutine(TweenIE.IEMoveTo(tran,end,time,endAction));
        }

        /// <summary>
        /// 移动到指定目标 (贝塞尔曲线)
        /// </summary>
        /// <param name="tran">需要移动的Transform</param>
        /// <param name="con">控制点</param>
        /// <param name="end">移动到需要的坐标</param>
        /// <param name="time">需要的时间</param>
        /// <param name="endAction">执行完毕后回调</param>
        public static void MoveTo(this UnityEngine.Transform tran, UnityEngine.Vector3 con,UnityEngine.Vector3 end, float time, UnityAction endAction = null)
        {
            SingletonMono<EventCenter>.Instance.StartCoroutine(TweenIE.IEMoveToCurue(tran, end, time, con, endAction));
        }

    }
}
