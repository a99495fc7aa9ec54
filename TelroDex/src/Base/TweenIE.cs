/*
 * Frame-by-frame tween coroutines that the caller must start with StartCoroutine. Each loop waits
 * one frame with yield return null, then advances by a rate computed once from the requested
 * duration and Time.deltaTime. The value tweens pass each interpolated value to a callback, then
 * pass the exact end value and call EndAction. The move tweens write straight to a Transform and
 * end quietly, without EndAction, if it is destroyed mid-tween.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TelroDex.Events;
using TelroDex.Singletons;

namespace TelroDex.Base
{
    /// <summary>
    /// 传统补间动画协成函数版
    /// </summary>
    public class TweenIE
    {
        /// <summary>
        /// 文字向上移动并淡化的协程
        /// </summary>
        /// <param name="text">目标text</param>
        /// <param name="time">所需时长</param>
        /// <param name="distance">上移的距离</param>
        public static IEnumerator IETextUpAndFade(Text text, float time, float distance)
        {
            // Both values become divisors or rates below, so zero or negative input is logged and
            // the coroutine ends at once.
            if (time <= 0 || distance <= 0)
            {
                Debug.LogError("Distance and time must be greater than 0 !");
                yield break;
            }
            // The fade rate is alpha lost per second, so alpha falls by about 1 over the whole
            // duration whatever it started at. For time 0.5 and distance 100, alpha drops 2 per
            // second and the text rises 200 units per second.
            float fadeSpeed = 1 / time;
            float upSpeed = distance / time;

            RectTransform tran = text.GetComponent<RectTransform>();
            do
            {
                // The remaining time is reduced before the frame wait, while the change after the
                // wait uses that next frame's deltaTime.
                time -= Time.deltaTime;
                yield return null;
                text.color = new Color(text.color.r, text.color.g, text.color.b, text.color.a - fadeSpeed * Time.deltaTime);
                // The offset follows the RectTransform's own up direction in world space and is
                // added to its anchored position.
                tran.anchoredPosition3D += tran.up * upSpeed * Time.deltaTime;
            } while (time >= 0);
        }

        /// <summary>
        /// 一个Float转到另一个Float的协程
        /// </summary>
        /// <param name="start">起点</param>
        /// <param name="end">终点</param>
        /// <param name="needTime">需要的时间</param>
        /// <param name="action">每帧执行的回调事件，返回Float</param>
        /// <param name="EndAction">执行完毕后回调</param>
        public static IEnumerator IEFloatTo(float start, float end, float needTime, System.Action<float> action, UnityAction EndAction = null)
        {
            // The rate is change per second. For start 0, end 10 and needTime 2 it is 5. After a
            // 0.5 s frame the timer is 1.5, so the callback gets 10 - 1.5 * 5 = 2.5.
            float speed = (end - start) / needTime;
            float timer = needTime;
            do
            {
                yield return null;
                timer -= Time.deltaTime;
                // On the last pass the timer can be just below zero, so this value can lie
                // slightly past end before end itself is sent below.
                action?.Invoke(end - timer * speed);
            } while (timer > 0);
            // Sending end after the loop makes the last callback value exactly end, whatever the
            // frame timing.
            action?.Invoke(end);
            EndAction?.Invoke();
        }

        /// <summary>
        /// 一个Vector3转到另一个Vector3
        /// </summary>
        /// <param name="start">起点</param>
        /// <param name="end">终点</param>
        /// <param name="needTime">需要的时间</param>
        /// <param name="action">每帧执行的回调事件，返回Vector3</param>
        /// <param name="EndAction">执行完毕后回调</param>
        public static IEnumerator IEVector3To(Vector3 start, Vector3 end, float needTime, System.Action<Vector3> action, UnityAction EndAction = null)
        {
            // Same scheme as the float tween, applied per component: speed is the vector change
            // per second.
            Vector3 speed = (end - start) / needTime;
            float timer = needTime;
            do
            {
                yield return null;
                timer -= Time.deltaTime;
                action?.Invoke(end - timer * speed);
            } while (timer > 0);
            action?.Invoke(end);
            EndAction?.Invoke();
        }
        /// <summary>
        /// 一个Vector2转到另一个Vector2
        /// </summary>
        /// <param name="start">起点</param>
        /// <param name="end">终点</param>
        /// <param name="needTime">需要的时间</param>
        /// <param name="action">每帧执行的回调事件，返回Vector2</param>
        /// <param name="EndAction">执行完毕后回调</param>
        public static IEnumerator IEVector2To(Vector2 start, Vector2 end, float needTime, System.Action<Vector2> action, UnityAction EndAction = null)
        {
            // Same scheme as the float tween, applied to both components.
            Vector2 speed = (end - start) / needTime;
            float timer = needTime;
            do
            {
                yield return null;
                timer -= Time.deltaTime;
                action?.Invoke(end - timer * speed);
            } while (timer > 0);

            action?.Invoke(end);
            EndAction?.Invoke();
        }

        /// <summary>
        /// 移动到制定目标（直线）
        /// </summary>
        /// <param name="tran">需要移动的Transform</param>
        /// <param name="end">移动到需要的坐标</param>
        /// <param name="needTime">需要的时间</param>
        /// <param name="EndAction">执行完毕后回调</param>
        public static IEnumerator IEMoveTo(UnityEngine.Transform tran,UnityEngine.Vector3 end, float needTime, UnityAction EndAction = null)
        {
            // The speed comes from the distance at the start and stays fixed. For a distance of 10
            // and needTime 2 it is 5 units per second, so a 0.02 s frame moves 0.1 units.
            float moveSpeed = Vector3.Distance(end, tran.position) / needTime;
            do
            {
                yield return null;
                // Unity's overloaded equality treats a destroyed Transform as null, so a destroyed
                // target ends the tween without EndAction.
                if(tran == null)
                {
                    yield break;
                }

                // When the remaining distance fits inside one frame's step, the target snaps to
                // end instead of stepping past it.
                if (Vector3.Distance(tran.position, end) <= moveSpeed * Time.deltaTime)
                {
                    tran.position = end;
                    EndAction?.Invoke();
                    yield break;
                }

                tran.position += (end - tran.position).normalized * moveSpeed * Time.deltaTime;
            } while (Vector3.Distance(tran.position, end) >= 0.01f);
            // Reached only when the loop condition finds the target within 0.01 of end after a
            // step.
            EndAction?.Invoke();
        }

        /// <summary>
        /// 移动到指定目标 (贝塞尔曲线)
        /// </summary>
        /// <param name="tran">需要移动的Transform</param>
        /// <param name="end">移动到需要的坐标</param>
        /// <param name="con">控制点</param>
        /// <param name="needTime">需要的时间</param>
        /// <param name="EndAction">执行完毕后回调</param>
        public static IEnumerator IEMoveToCurue(UnityEngine.Transform tran, UnityEngine.Vector3 end, float needTime, UnityEngine.Vector3 con, UnityAction EndAction = null)
        {
            // needTime is reused as the curve parameter, going from 0 to 1. For needTime 0.5 it
            // grows by 2 per second.
            float moveSpeed = 1 / needTime;
            needTime = 0;
            // The start point is captured before the first frame wait, so it is the position at
            // the moment the coroutine is first stepped.
            Vector3 start = tran.position;
            while (true)
            {
                yield return null;

                if (tran == null)
                {
                    yield break;
                }

                // Once the parameter reaches 1 the target snaps to end, so the last position is
                // exact even if the parameter overshoots.
                if (needTime >= 1)
                {
                    tran.position = end;
                    EndAction?.Invoke();
                    yield break;
                }
                // The curve is evaluated from the start point, the control point con and end, at
                // the current parameter.
                tran.position = MathX.Bezier(needTime, new Vector3[] { start, con, end });
                needTime += moveSpeed * Time.deltaTime;
            }
        }
    }
}
