/*
 * Tests EventCenter's tagged handlers and delayed calls, and the To, MoveTo and TextUpAndFade
 * tweens, by driving frames by hand through Engine.PlayFrame and Support.PlayAll. Every tween test
 * uses a fixed deltaTime per frame, so each expected value is a linear step that can be worked out
 * on paper. EventCenter and Engine are reached only through static members, so all tests share
 * their state. They rely on Support turning off parallel runs.
 */
using System.Collections.Generic;
using System.Linq;
using TelroDex.Events;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TelroDex.Tests.Support;

namespace TelroDex.Tests
{
    public class EventAndTweenTests
    {
        [Fact]
        public void EventCenterInjectsInvokesAndOutjectsByTag()
        {
            int plain = 0;
            List<string> pairs = new List<string>();
            MSG onPlain = () => plain++;
            MSG<string, int> onPair = (text, number) => pairs.Add(text + number);
            EventCenter.Inject("plain", onPlain);
            // Injecting the same delegate twice registers it twice, so the single Invoke below
            // raises plain to 2.
            EventCenter.Inject("plain", onPlain);
            EventCenter.Inject("pair", onPair);
            EventCenter.Invoke("plain");
            EventCenter.Invoke("pair", "a", 1);
            Assert.Equal(2, plain);
            Assert.Equal(new[] { "a1" }, pairs);

            // Outject removes one of the two onPlain registrations, so the next Invoke still adds
            // one and gives 3. onPair had only one registration, so invoking "pair" afterwards
            // adds nothing.
            EventCenter.Outject("plain", onPlain);
            EventCenter.Invoke("plain");
            EventCenter.Outject("pair", onPair);
            EventCenter.Invoke("pair", "b", 2);
            Assert.Equal(3, plain);
            Assert.Equal(new[] { "a1" }, pairs);
        }

        [Fact]
        public void EventCenterOutjectClearsAllTags()
        {
            int calls = 0;
            EventCenter.Inject("one", () => calls++);
            EventCenter.Inject<int>("two", number => calls += number);
            // With no tag, Outject drops the handlers of every tag, generic ones included, so
            // neither Invoke reaches a handler.
            EventCenter.Outject();
            EventCenter.Invoke("one");
            EventCenter.Invoke("two", 5);
            Assert.Equal(0, calls);
        }

        [Fact]
        public void DelayInvokeRunsOnceTheDelayHasPassed()
        {
            List<string> order = new List<string>();
            Engine.PlayFrame(0.1f);
            // Scheduled after one frame has already been played. The asserts expect nothing after
            // the next 0.1 s frame, then the action and then the callback, in that order, after
            // the one after it.
            EventCenter.DelayInvoke(() => order.Add("action"), 0.25f, () => order.Add("callback"));
            Engine.PlayFrame(0.1f);
            Assert.Empty(order);
            Engine.PlayFrame(0.1f);
            Assert.Equal(new[] { "action", "callback" }, order);
        }

        [Fact]
        public void ToTweensFloatVector2AndVector3ToTheEnd()
        {
            List<float> floats = new List<float>();
            List<Vector2> vector2s = new List<Vector2>();
            List<Vector3> vector3s = new List<Vector3>();
            int ended = 0;
            // Over 1 s at 0.25 s per frame, 1 to 3 moves by 2 × 0.25 = 0.5 a frame: 1.5, 2, 2.5,
            // 3. Each expected list then repeats the end value once more before the tween
            // finishes.
            1f.To(3f, 1f, floats.Add, () => ended++);
            new Vector2(0, 1).To(new Vector2(2, 3), 1f, vector2s.Add, () => ended++);
            new Vector3(0, 0, 1).To(new Vector3(0, 0, 5), 1f, vector3s.Add, () => ended++);
            // PlayAll keeps playing frames until no coroutine is left, so all three tweens run to
            // completion and ended reaches 3.
            PlayAll(0.25f);
            Assert.Equal(new[] { 1.5f, 2f, 2.5f, 3f, 3f }, floats);
            Assert.Equal(new[] { 0.5f, 1f, 1.5f, 2f, 2f }, vector2s.Select(v => v.x));
            Assert.Equal(new[] { 1.5f, 2f, 2.5f, 3f, 3f }, vector2s.Select(v => v.y));
            Assert.Equal(new[] { 2f, 3f, 4f, 5f, 5f }, vector3s.Select(v => v.z));
            Assert.Equal(3, ended);
        }

        [Fact]
        public void MoveToEndsOnTheTargetStraightAndAlongTheCurve()
        {
            Transform straight = new GameObject("straight").transform;
            Transform curved = new GameObject("curved").transform;
            int ended = 0;
            straight.MoveTo(new Vector3(3, 4, 0), 1f, () => ended++);
            curved.MoveTo(new Vector3(0, 4, 0), new Vector3(4, 0, 0), 1f, () => ended++);
            Engine.PlayFrame(0.1f);
            Engine.PlayFrame(0.1f);
            // After 0.2 of the 1 s move, the straight path is at 0.2 × (3, 4, 0) = (0.6, 0.8, 0).
            AssertNear(new Vector3(0.6f, 0.8f, 0), straight.position);
            // Matches the quadratic Bezier from the origin through (0, 4, 0) to (4, 0, 0) at t =
            // 0.1: 2 × 0.9 × 0.1 × 4 = 0.72 and 0.1² × 4 = 0.04.
            AssertNear(new Vector3(0.04f, 0.72f, 0), curved.position);
            PlayAll(0.1f);
            AssertNear(new Vector3(3, 4, 0), straight.position);
            AssertNear(new Vector3(4, 0, 0), curved.position);
            Assert.Equal(2, ended);
        }

        [Fact]
        public void TextUpAndFadeRaisesAndFadesTheTextButNotWithoutTime()
        {
            GameObject label = new GameObject("label");
            RectTransform rect = label.AddComponent<RectTransform>();
            Text text = label.AddComponent<Text>();
            text.color = new Color(1, 1, 1, 1);
            Engine.PlayFrame(0.25f);
            // Capture has no catch, so a throw here would fail the test. A distance of 0 is
            // expected to be refused with only a message on the error stream, leaving alpha and
            // position untouched.
            string error = CaptureError(() => text.TextUpAndFade(0, 2f));
            Engine.PlayFrame(0.25f);
            Assert.Contains("Distance and time must be greater than 0", error);
            Assert.Equal(1, text.color.a);
            Assert.Equal(0, rect.anchoredPosition3D.y);

            text.TextUpAndFade(1f, 2f);
            Engine.PlayFrame(0.25f);
            // One 0.25 s frame after the call, alpha is expected at 0.75 and y at 0.5.
            Assert.Equal(0.75f, text.color.a);
            Assert.Equal(0.5f, rect.anchoredPosition3D.y);
            PlayAll(0.25f);
            // The end checks are inequalities rather than exact values, so they hold however far
            // the last frame carries past the end.
            Assert.True(text.color.a <= 0);
            Assert.True(rect.anchoredPosition3D.y >= 2);
        }
    }
}
