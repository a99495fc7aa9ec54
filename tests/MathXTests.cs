/*
 * Checks MathX's sorting, Bezier, clamping, rotation, angle and space-conversion helpers on small
 * inputs whose results can be worked by hand. Vector results go through Support.AssertNear, which
 * compares each axis to three decimal places, so rounding from trigonometry does not fail a test.
 * Transform-based checks build fresh GameObjects, which start at the origin with no rotation. The
 * space conversions use Camera.main, and one is created when the scene has none.
 */
using System.Collections.Generic;
using TelroDex.Tags;
using UnityEngine;
using Xunit;
using static TelroDex.Tests.Support;

namespace TelroDex.Tests
{
    public class MathXTests
    {
        [Fact]
        public void FloatSortCarriesThePairedListAndExChangeSwaps()
        {
            float[] nums = { 3, 1, 2 };
            List<string> names = new List<string> { "c", "a", "b" };
            // nums is sorted ascending and names gets the same moves, so "c", "a", "b", paired
            // with 3, 1, 2, come out as a, b, c.
            MathX.FloatSort(nums, names);
            Assert.Equal(new float[] { 1, 2, 3 }, nums);
            Assert.Equal(new[] { "a", "b", "c" }, names);

            int a = 1, b = 2;
            MathX.ExChange(ref a, ref b);
            Assert.Equal(new[] { 2, 1 }, new[] { a, b });
        }

        [Fact]
        public void BezierCurveRunsThroughTheCombinedWeights()
        {
            Vector3[] points = { new Vector3(0, 0, 0), new Vector3(1, 2, 0), new Vector3(2, 0, 0) };
            // 5 choose 2 = 5 × 4 / 2 = 10, returned as ulong.
            Assert.Equal(10ul, MathX.Combine(5, 2));
            // At t = 0.5 the three weights are 0.25, 0.5, 0.25, giving x = 0.5 × 1 + 0.25 × 2 = 1
            // and y = 0.5 × 2 = 1.
            AssertNear(new Vector3(1, 1, 0), MathX.Bezier(0.5f, points));
            // A step of 0.25 samples t = 0, 0.25, 0.5, 0.75, 1, which makes five points; the first
            // and last land on the end points.
            Vector3[] curve = MathX.BezierCurve(points, 0.25f);
            Assert.Equal(5, curve.Length);
            AssertNear(points[0], curve[0]);
            AssertNear(points[2], curve[4]);
        }

        [Fact]
        public void ClampKeepsTheAxesThatAreNotNamed()
        {
            // XZ clamps only x and z (5 becomes 1). y stays at −5 even though it is below the
            // minimum of 0.
            Vector3 clamped = MathX.Clamp(new Vector3(5, -5, 5), new Vector3(0, 0, 0), new Vector3(1, 1, 1), Axis.XZ);
            AssertNear(new Vector3(1, -5, 1), clamped);
            // Y clamps only y (−5 becomes 0), while x keeps 5.
            Vector2 clamped2 = MathX.Clamp(new Vector2(5, -5), new Vector2(0, 0), new Vector2(1, 1), Axis.Y);
            Assert.Equal(new[] { 5f, 0f }, new[] { clamped2.x, clamped2.y });
        }

        [Fact]
        public void GetDistanceAndRotateByAxis()
        {
            Transform from = new GameObject("from").transform;
            Transform to = new GameObject("to").transform;
            to.position = new Vector3(3, 4, 0);
            // "from" sits at the origin, so the distance is the 3-4-5 hypotenuse.
            Assert.Equal(5, from.GetDistance(to), 3);

            // The offset (1, 0, 0) from the pivot turns 90° about up to (0, 0, −1), so the point
            // ends at (1, 0, −1).
            AssertNear(new Vector3(1, 0, -1), MathX.RotateByAxis(new Vector3(2, 0, 0), new Vector3(1, 0, 0), Vector3.up, 90));
            // The offset (1, 0) from the pivot (1, 1) ends as (0, −1), a clockwise quarter turn,
            // which gives (1, 0).
            Vector2 rotated = MathX.RotateByAxis(new Vector2(2, 1), new Vector2(1, 1), 1, 90);
            Assert.Equal(1, rotated.x, 3);
            Assert.Equal(0, rotated.y, 3);
        }

        [Fact]
        public void VectorToAngleAndAngleToVectorAgree()
        {
            Vector2 direction = MathX.AngleToVector(30f);
            // x equals sin 30°, not cos 30°.
            Assert.Equal(0.5f, direction.x, 3);
            Assert.Equal(30f, MathX.VectorToAngle(direction), 2);

            Vector3 angles = MathX.VectorToAngle(MathX.AngleToVector(new Vector3(30, 60, 0)));
            Assert.Equal(30f, angles.x, 2);
            Assert.Equal(60f, angles.y, 2);
        }

        [Fact]
        public void SpaceConversionsOnAMovedRotatedCamera()
        {
            Camera camera = Camera.main ?? new GameObject("Main Camera").AddComponent<Camera>();
            camera.transform.position = new Vector3(1, 2, -10);
            camera.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
            // The camera turned 90° about up looks along +x, so the screen centre at depth 5 is (1
            // + 5, 2, −10).
            Vector3 centre = MathX.ScreenToWorld(new Vector2(camera.pixelWidth / 2, camera.pixelHeight / 2), 5);
            AssertNear(new Vector3(6, 2, -10), centre);
            // The round trip returns the screen point, with the depth as z.
            AssertNear(new Vector3(100, 200, 5), MathX.WorldToScreen(MathX.ScreenToWorld(new Vector2(100, 200), 5)));

            Transform target = new GameObject("target").transform;
            target.position = new Vector3(0, 0, 5);
            target.rotation = Quaternion.AngleAxis(90, Vector3.up);
            Transform current = new GameObject("current").transform;
            current.position = new Vector3(0, 0, 6);
            // target is turned 90° about up, so its local +z points along world +x. The world
            // point (1, 0, 5) lies one unit along it: (0, 0, 1).
            AssertNear(new Vector3(0, 0, 1), MathX.WorldToLocal(target, new Vector3(1, 0, 5)));
            AssertNear(new Vector3(1, 0, 5), MathX.LocalToWorld(target, new Vector3(0, 0, 1)));
            // The point is read in current's space and returned in target's: (1, 0, −1) from (0,
            // 0, 6) is world (1, 0, 5), which is target-local (0, 0, 1).
            AssertNear(new Vector3(0, 0, 1), MathX.LocalToLocal(target, current, new Vector3(1, 0, -1)));
            // The screen centre at depth 5 is world (6, 2, −10). Its offset from target, (6, 2,
            // −15), maps to local x = 15 and z = 6.
            AssertNear(new Vector3(15, 2, 6), MathX.ScreenToLocal(target, new Vector2(camera.pixelWidth / 2, camera.pixelHeight / 2), 5));
        }

        [Fact]
        public void QuickSortSortsDuplicatesAndCarriesThePairedList()
        {
            List<int> nums = new List<int> { 3, 1, 2, 3, 0, 1 };
            List<string> names = new List<string> { "d", "b", "c", "d", "a", "b" };
            // Equal keys are allowed, and names follows each move of nums.
            MathX.QuickSort(nums, names);
            Assert.Equal(new[] { 0, 1, 1, 2, 3, 3 }, nums);
            Assert.Equal(new[] { "a", "b", "b", "c", "d", "d" }, names);

            List<int> plain = new List<int> { 3, 1, 2 };
            MathX.QuickSort(plain);
            Assert.Equal(new[] { 1, 2, 3 }, plain);
        }

        [Fact]
        public void AngleToAngleMovesIntoEachSection()
        {
            // 370 wraps into [0, 360) as 10. 270 in Section180 becomes −90. 120 in Section90
            // becomes 120 − 180 = −60. SectionAll leaves the angle as it is.
            Assert.Equal(10f, MathX.AngleToAngle(370f, AngleSection.Section360), 3);
            Assert.Equal(-90f, MathX.AngleToAngle(270f, AngleSection.Section180), 3);
            Assert.Equal(-60f, MathX.AngleToAngle(120f, AngleSection.Section90), 3);
            Assert.Equal(370f, MathX.AngleToAngle(370f, AngleSection.SectionAll), 3);
        }

        [Fact]
        public void DirectionForGivesANegativeAngleToTheLeft()
        {
            Transform self = new GameObject("self").transform;
            self.position = new Vector3(1, 0, 1);
            self.rotation = Quaternion.AngleAxis(90, Vector3.up);
            // self faces +x, and the target lies 2 units along +z, which is to its left, so the
            // yaw is −90.
            AssertNear(new Vector3(0, -90, 0), MathX.DirectionFor(self, new Vector3(1, 0, 3)));
        }
    }
}
