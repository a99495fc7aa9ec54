/*
 * Static helpers that share no state: distance between transforms, two sorts that can reorder a
 * paired list in step, binomial coefficients feeding a Bezier evaluator, per-axis clamping, angle
 * wrapping, conversions between angles and direction vectors, rotation about a point, and
 * conversions between screen, world and local space. Curve sampling runs BezierCurve, which calls
 * Bezier for each t, which calls Combine for each control point. DirectionFor chains a local-space
 * conversion, VectorToAngle and AngleToAngle, and the screen conversions fall back to Camera.main
 * when no camera is passed.
 */
using System;
using System.Collections.Generic;
using TelroDex.Tags;
using UnityEngine;
using TelroDex.Events;
using UnityEngine.Events;

namespace TelroDex
{
    /// <summary>
    /// 数学相关工具类
    /// </summary>
    public static class MathX
    {
        #region Position
        /// <summary>
        /// 得到两个物体的距离
        /// </summary>
        public static float GetDistance(this Transform myself, Transform obj)
        {
            return Vector3.Distance(myself.position, obj.position);
        }


        #endregion

        #region Math
        /// <summary>
        /// 冒泡排序
        /// </summary>
        public static void FloatSort<T>(float[] nums, List<T> others = null)
        {
            // others follows nums only when it is non-null and has exactly nums.Length items;
            // otherwise only nums is sorted.
            bool isDouble = false;
            if (others != null && others.Count == nums.Length)
            {
                isDouble = true;
            }

            // Each pass carries the largest remaining value to the end, so the inner bound shrinks
            // by i; with 0 or 1 items nothing runs.
            for (int i = 0; i < nums.Length - 1; i++)
            {
                for (int j = 0; j < nums.Length - 1 - i; j++)
                {
                    // A strict > leaves equal values, and their paired entries, in their first
                    // order.
                    if (nums[j] > nums[j + 1])
                    {
                        float num = nums[j];
                        nums[j] = nums[j + 1];
                        nums[j + 1] = num;
                        if (isDouble)
                        {
                            T other = others[j];
                            others[j] = others[j + 1];
                            others[j + 1] = other;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 交换
        /// </summary>
        public static void ExChange<T>(ref T a, ref T b)
        {
            T num = a;
            a = b;
            b = num;
        }

        /// <summary>
        /// 求组合数
        /// </summary>
        /// <param name="n">个数</param>
        /// <param name="k">几个</param>
        public static ulong Combine(int n, int k)
        {
            // dp holds one row of Pascal's triangle, rebuilt in place; j runs downward so dp[j -
            // 1] still holds the previous row's value when it is added. For n = 4 the rows go 1 1,
            // 1 2 1, 1 3 3 1, 1 4 6 4 1, so Combine(4, 2) = 6. k must lie in 0..n, or dp[k] is out
            // of range.
            ulong[] dp = new ulong[n + 1];
            dp[0] = 1;
            for (int i = 1; i <= n; i++)
            {
                dp[i] = 1;
                for (int j = i - 1; j >= 1; j--)
                    dp[j] += dp[j - 1];
                dp[0] = 1;
            }
            return dp[k];
        }

        /// <summary>
        /// 得到贝塞尔曲线
        /// </summary>
        public static Vector3 Bezier(float t, Vector3[] points)
        {   //n次贝塞尔曲线由n+1个贝塞尔基函数构成
            // Point i gets weight C(n, i)(1 - t)^(n - i)t^i. For three points at t = 0.5 the
            // weights are 0.25, 0.5 and 0.25. At t = 0 only the first point counts, since
            // Math.Pow(0, 0) is 1. An empty array gives the zero vector.
            float x = 0, y = 0, z = 0;
            for (int i = 0; i < points.Length; i++)
            {
                int n = points.Length - 1;
                ulong c = Combine(n, i);
                x += (float)(c * points[i].x * Math.Pow((1 - t), (n - i)) * Math.Pow(t, i));
                y += (float)(c * points[i].y * Math.Pow((1 - t), (n - i)) * Math.Pow(t, i));
                z += (float)(c * points[i].z * Math.Pow((1 - t), (n - i)) * Math.Pow(t, i));
            }
            return new Vector3(x, y, z);
        }

        public static Vector3[] BezierCurve(Vector3[] points, float step)
        {
            List<Vector3> vs = new List<Vector3>();
            float t = 0;
            // The do-while always takes the sample at t = 0, and a single control point yields
            // just that point. Step 0.25 gives five samples, the last at t = 1. Rounding in the
            // float sum can leave the last sample short of t = 1. step must be positive when there
            // are two or more points, or the loop does not end.
            do
            {
                Vector3 vector3 = Bezier(t, points);
                t += step;
                vs.Add(vector3);
            } while (t <= 1 && points.Length > 1);
            return vs.ToArray();
        }
        #endregion

        #region Vector
        /// <summary>
        /// 阈值控制（压缩传入的向量，将其压入阈值中）
        /// </summary>
        public static Vector3 Clamp(Vector3 current, Vector3 min, Vector3 max, Axis axis = Axis.XYZ)
        {
            float x = current.x;
            float y = current.y;
            float z = current.z;
            // Only the components named by axis are clamped; the rest pass through. (5, 5, 5)
            // between (0, 0, 0) and (1, 1, 1) with Axis.XZ gives (1, 5, 1).
            if (axis == Axis.XYZ || axis == Axis.X || axis == Axis.XY || axis == Axis.XZ)
                x = Mathf.Clamp(current.x, min.x, max.x);
            if (axis == Axis.XYZ || axis == Axis.Y || axis == Axis.XY || axis == Axis.YZ)
                y = Mathf.Clamp(current.y, min.y, max.y);
            if (axis == Axis.XYZ || axis == Axis.Z || axis == Axis.YZ || axis == Axis.XZ)
                z = Mathf.Clamp(current.z, min.z, max.z);
            return new Vector3(x, y, z);
        }

        /// <summary>
        /// 阈值控制（压缩传入的向量，将其压入阈值中）
        /// </summary>
        public static Vector2 Clamp(Vector2 current, Vector2 min, Vector2 max, Axis axis = Axis.XY)
        {
            float x = current.x;
            float y = current.y;
            // Only XY, X and Y have an effect here; any other Axis value returns current
            // unchanged.
            if (axis == Axis.XY || axis == Axis.X)
                x = Mathf.Clamp(current.x, min.x, max.x);
            if (axis == Axis.XY || axis == Axis.Y)
                y = Mathf.Clamp(current.y, min.y, max.y);
            return new Vector2(x, y);
        }

        /// <summary>
        /// 快速排序
        /// </summary>
        public static void QuickSort(List<int> nums)
        {
            // byte only fills the type argument; with no paired list it is never used.
            QuickSortBase<byte>(nums, 0, nums.Count - 1);
        }
        /// <summary>
        /// 快速排序，会把交换另外一组数据
        /// </summary>
        public static void QuickSort<T>(List<int> nums, List<T> nums2 = null)
        {
            QuickSortBase<T>(nums, 0, nums.Count - 1, nums2);
        }

        private static void QuickSortBase<T>(List<int> nums, int left, int right, List<T> nums2 = null)
        {
            if (left < right)
            {
                int l = left, r = right;
                // The middle element's value is the pivot. l stops at the first value not below it
                // and r at the first not above it, and the pair is swapped until the two indices
                // meet.
                int t = nums[(left + right) / 2];
                while (true)
                {
                    while (l < right && nums[l] < t) l++;
                    while (r > 0 && nums[r] > t) r--;
                    if (l == r) break;
                    int temp = nums[r];
                    nums[r] = nums[l];
                    nums[l] = temp;
                    if (nums2 != null)
                    {
                        T temp2 = nums2[l];
                        nums2[l] = nums2[r];
                        nums2[r] = temp2;
                    }
                    // Equal values here can only both equal the pivot, so the swap changed
                    // nothing; stepping r keeps the scan from repeating forever.
                    if (nums[l] == nums[r])
                        r--;
                }
                QuickSortBase<T>(nums, left, l, nums2);
                QuickSortBase<T>(nums, l + 1, right, nums2);
            }
        }
        #endregion

        #region Angle
        /// <summary>
        /// 角度转角度
        /// </summary>
        public static float AngleToAngle(float angle, AngleSection asi = AngleSection.Section360)
        {
            // The stages run as a cascade. SectionAll returns angle as is, Section360 stops after
            // the first wrap, Section180 after the second, and any other value runs all three.
            AngleSection n = AngleSection.SectionAll;
            float reAngle = angle;
            if (n != asi)
            {
                // The cast truncates toward zero and C#'s % keeps the dividend's sign. The result
                // therefore stays in (-360, 360) with the sign and fraction of angle: 370 gives
                // 10, -30 stays -30 and 725.5 gives 5.5.
                int intAngle = (int)angle;
                float dec = angle - intAngle;
                int part = intAngle % 360;
                reAngle = dec + part;

                n = AngleSection.Section360;
            }
            if (n != asi)
            {
                // Folds into [-180, 180]: 190 gives -170 and -190.5 gives 169.5.
                if (reAngle > 180)
                    reAngle -= 360;
                else if (reAngle < -180)
                    reAngle += 360;
                n = AngleSection.Section180;
            }
            if (n != asi)
            {
                // Folds once more into [-90, 90]: 100 gives -80 and -135 gives 45.
                if (reAngle > 90)
                    reAngle -= 180;
                else if (reAngle < -90)
                    reAngle += 180;
            }

            return reAngle;
        }

        /// <summary>
        /// 角度转角度
        /// </summary>
        public static Vector3 AngleToAngle(Vector3 angle, AngleSection asi = AngleSection.Section360)
        {
            return new Vector3(AngleToAngle(angle.x, asi), AngleToAngle(angle.y, asi), AngleToAngle(angle.z, asi));
        }

        /// <summary>
        /// 向量转角度
        /// </summary>
        public static float VectorToAngle(Vector2 vector2)
        {
            // The 2D vector is laid on the XZ plane and its yaw is read back in [0, 360). (0, 1)
            // gives 0 and (1, 0) gives 90, the reverse of AngleToVector(float).
            return Quaternion.LookRotation(new Vector3(vector2.x, 0, vector2.y)).eulerAngles.y;
        }

        /// <summary>
        /// 向量转角度
        /// </summary>
        public static Vector3 VectorToAngle(Vector3 vector3)
        {
            return Quaternion.LookRotation(vector3).eulerAngles;
        }

        /// <summary>
        /// 角度转向量
        /// </summary>
        public static Vector2 AngleToVector(float angle)
        {
            Vector3 vector3 = Vector3.up;
            // Turning up around -forward goes clockwise, so 0 gives (0, 1) and 90 gives (1, 0).
            // The Vector3 converts to Vector2 by dropping z.
            vector3 = Quaternion.AngleAxis(angle, -Vector3.forward) * vector3;
            return vector3;
        }

        /// <summary>
        /// 角度转向量
        /// </summary>
        public static Vector3 AngleToVector(Vector3 angle)
        {
            Vector3 vector3 = Vector3.forward;
            // angle.x pitches forward about the right axis, with positive values tilting it down,
            // then angle.y yaws it; angle.z is not read. (0, 90, 0) gives (1, 0, 0) and (90, 0, 0)
            // gives (0, -1, 0).
            vector3 = Quaternion.AngleAxis(angle.x, -Vector3.left) * vector3;
            vector3 = Quaternion.AngleAxis(angle.y, Vector3.up) * vector3;
            return vector3;
        }
        #endregion

        #region ROtation
        /// <summary>
        /// 空间绕轴旋转 (向量位置，中心位置，旋转轴，旋转角度)(围绕一个轴旋转一个角)
        /// </summary>
        public static Vector3 RotateByAxis(Vector3 position, Vector3 center, Vector3 axis, float angle)
        {
            Vector3 direct = position - center;
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            // The offset from center is rotated, not position itself; (1, 0, 0) around the origin
            // about up by 90 gives (0, 0, -1).
            Vector3 newpos = q * direct;
            return center + newpos;
        }
        /// <summary>
        /// 平面绕轴旋转(位置，中心，轴向，旋转角度)
        /// </summary>
        public static Vector2 RotateByAxis(Vector2 position, Vector2 center, int axis, float angle)
        {
            Vector3 uppos = new Vector3(position.x, 0, position.y);
            Vector3 upcenter = new Vector3(center.x, 0, center.y);
            Vector3 dir = uppos - upcenter;
            // The plane point becomes (x, 0, y) and turns about up scaled by axis. With axis 1, 90
            // degrees takes (1, 0) to (0, -1) around the origin; axis -1 takes it to (0, 1).
            Vector3 axend = Vector3.up * axis;
            Quaternion q = Quaternion.AngleAxis(angle, axend);
            Vector3 des = q * dir;
            return center + new Vector2(des.x, des.z);
        }
        #endregion

        #region Other   
        public static Vector3 DirectionFor(Transform isTransform, Vector3 TargetVector3)
        {
            // The target is read in the transform's own space. After the fold into [-180, 180], y
            // is the signed turn from its forward (right positive) and x the signed pitch (down
            // positive); a target straight to the right gives y = 90.
            Vector3 selfRelative = isTransform.InverseTransformPoint(TargetVector3);
            return MathX.AngleToAngle(MathX.VectorToAngle(selfRelative), AngleSection.Section180);
        }
        #endregion


        #region Space
        //关于空间的处理
        public static Vector3 ScreenToWorld(Vector2 screen, float distance, Camera camera = null)
        {
            if (camera != null)
            {
                return camera.ScreenToWorldPoint(new Vector3(screen.x, screen.y, distance));
            }

            return Camera.main.ScreenToWorldPoint(new Vector3(screen.x, screen.y, distance));
        }

        public static Vector3 WorldToScreen(Vector3 world, Camera camera = null)
        {
            if (camera != null)
            {
                return camera.WorldToScreenPoint(world);
            }

            return Camera.main.WorldToScreenPoint(world);
        }

        public static Vector3 WorldToLocal(Transform transform, Vector3 world)
        {
            return transform.InverseTransformPoint(world);
        }

        public static Vector3 LocalToWorld(Transform transform, Vector3 local)
        {
            return transform.TransformPoint(local);
        }

        public static Vector3 LocalToLocal(Transform target, Transform current, Vector3 local)
        {
            return target.InverseTransformPoint(current.TransformPoint(local));
        }

        public static Vector3 ScreenToLocal(Transform target, Vector2 screen, float distance)
        {
            // No camera is passed on, so this always uses Camera.main.
            return WorldToLocal(target, ScreenToWorld(screen, distance));
        }

        #endregion

    }
}
