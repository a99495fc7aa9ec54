/*
 * Covers the Serializer round trip, the Singleton and SingletonMono bases, and Log's printing
 * helpers. Sample is a plain struct to convert to bytes and back. Settings and Manager are empty
 * subclasses, so each generic base is tried with its own type.
 */
using System;
using TelroDex.Singletons;
using Xunit;
using static TelroDex.Tests.Support;

namespace TelroDex.Tests
{
    public class UtilityTests
    {
        private struct Sample
        {
            public int id;
            public float value;
        }

        private class Settings : Singleton<Settings>
        {
        }

        private class Manager : SingletonMono<Manager>
        {
        }

        [Fact]
        public void SerializerRoundTripsAStructAndRefusesAShortBuffer()
        {
            byte[] bytes = Serializer.Serialize(new Sample { id = 7, value = 2.5f });
            Sample back = (Sample)Serializer.DeSerialize(bytes, typeof(Sample));
            Assert.Equal(7, back.id);
            Assert.Equal(2.5f, back.value);
            // A buffer one byte shorter than a serialized Sample gives null rather than an
            // exception.
            Assert.Null(Serializer.DeSerialize(new byte[bytes.Length - 1], typeof(Sample)));
        }

        [Fact]
        public void SingletonsGiveOneInstanceEach()
        {
            Assert.Same(Settings.Instance, Settings.Instance);
            Assert.Same(Manager.Instance, Manager.Instance);
            // The instance lives on a GameObject named after the type.
            Assert.Equal("Manager", Manager.Instance.gameObject.name);
        }

        [Fact]
        public void LogPrintsArraysAndRunsTheActionCountTimes()
        {
            int runs = 0;
            string output = CaptureOut(() =>
            {
                new object[] { "a", "b", "c" }.Array();
                new object[0].Array();
                Log.Efficiency(() => runs++, 5);
            });
            // Array writes one line per call as "Array(count){items}", with the items separated by
            // commas and no spaces. Only the first two lines and the run count are checked.
            string[] lines = output.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            Assert.Equal("Array(3){a,b,c}", lines[0]);
            Assert.Equal("Array(0){}", lines[1]);
            Assert.Equal(5, runs);
        }
    }
}
