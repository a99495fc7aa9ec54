using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The engine stand-in is static state: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TelroDex.Tests
{
    internal static class Support
    {
        /// <summary>
        /// Plays frames of deltaTime seconds until no coroutine is left
        /// </summary>
        public static void PlayAll(float deltaTime)
        {
            while (Engine.HasCoroutines)
                Engine.PlayFrame(deltaTime);
        }

        /// <summary>
        /// A TCP server listening on a free loopback port
        /// </summary>
        public static TcpListener Listen()
        {
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            return server;
        }

        public static ushort PortOf(TcpListener server)
        {
            return (ushort)((IPEndPoint)server.LocalEndpoint).Port;
        }

        public static string CaptureOut(Action action)
        {
            return Capture(action, Console.Out, Console.SetOut);
        }

        public static string CaptureError(Action action)
        {
            return Capture(action, Console.Error, Console.SetError);
        }

        public static void AssertNear(Vector3 expected, Vector3 actual)
        {
            Assert.Equal(expected.x, actual.x, 3);
            Assert.Equal(expected.y, actual.y, 3);
            Assert.Equal(expected.z, actual.z, 3);
        }

        private static string Capture(Action action, TextWriter previous, Action<TextWriter> set)
        {
            StringWriter writer = new StringWriter();
            set(writer);
            try
            {
                action();
            }
            finally
            {
                set(previous);
            }
            return writer.ToString();
        }
    }
}
