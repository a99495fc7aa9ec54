/*
 * Runs Processor and Networker against a real TcpListener on a loopback port chosen by the system,
 * with the test acting as the server side of each connection. Each client is built before
 * AcceptTcpClient is called, because accept waits for that client's connection. Received data may
 * arrive after the write returns. The tests therefore wait on a ManualResetEventSlim or a
 * BlockingCollection with a 5-second limit instead of reading results directly.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using TelroDex.Events;
using TelroDex.Networking;
using Xunit;
using static TelroDex.Tests.Support;

namespace TelroDex.Tests
{
    public class NetworkingTests
    {
        [Fact]
        public void ProcessorHandsAReceivedPackageToItsListener()
        {
            TcpListener server = Listen();
            // The byte cast wraps, so the 1024 bytes repeat 0 to 255 four times.
            byte[] sent = Enumerable.Range(0, 1024).Select(i => (byte)i).ToArray();
            byte[] received = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            EventCenter.Inject<byte[]>("op", bytes =>
            {
                received = bytes;
                done.Set();
            });
            // The package length passed to Connect is the marshalled size of NetPackage. The
            // package written below carries the tag "op", which selects the handler injected
            // above.
            new Processor("127.0.0.1", PortOf(server)).Connect(Marshal.SizeOf(typeof(NetPackage)));
            using (TcpClient client = server.AcceptTcpClient())
            {
                byte[] package = Serializer.Serialize(new NetPackage(sent, "op"));
                client.GetStream().Write(package, 0, package.Length);
                Assert.True(done.Wait(5000));
            }
            server.Stop();
            // Removes the static handler, so later tests that use "op" don't reach it.
            EventCenter.Outject("op");
            Assert.Equal(sent, received);
        }

        [Fact]
        public void NetworkerSendsAndEndsTheStreamOnDispose()
        {
            TcpListener server = Listen();
            Networker networker = new Networker("127.0.0.1", PortOf(server), 16, bytes => { });
            using (TcpClient client = server.AcceptTcpClient())
            {
                networker.Send(new byte[] { 1, 2, 3 });
                byte[] buffer = new byte[3];
                Stream stream = client.GetStream();
                Assert.Equal(3, stream.Read(buffer, 0, 3));
                Assert.Equal(new byte[] { 1, 2, 3 }, buffer);
                networker.Dispose();
                // A read of 0 bytes means the server side saw the stream end after Dispose.
                Assert.Equal(0, stream.Read(buffer, 0, 3));
            }
            server.Stop();
        }

        [Fact]
        public void NetworkerHandsOnWholePackagesHoweverTheyArrive()
        {
            TcpListener server = Listen();
            BlockingCollection<byte[]> packages = new BlockingCollection<byte[]>();
            // With a package length of 4, the 2 bytes and then the 6 bytes written below must be
            // regrouped into two packages of 4.
            Networker networker = new Networker("127.0.0.1", PortOf(server), 4, packages.Add);
            using (TcpClient client = server.AcceptTcpClient())
            {
                Stream stream = client.GetStream();
                stream.Write(new byte[] { 1, 2 }, 0, 2);
                // The pause makes it likely that the first two bytes arrive in a read of their
                // own, which tests reassembly.
                Thread.Sleep(200);
                stream.Write(new byte[] { 3, 4, 5, 6, 7, 8 }, 0, 6);
                Assert.True(packages.TryTake(out byte[] first, 5000));
                Assert.True(packages.TryTake(out byte[] second, 5000));
                Assert.Equal(new byte[] { 1, 2, 3, 4 }, first);
                Assert.Equal(new byte[] { 5, 6, 7, 8 }, second);
            }
            networker.Dispose();
            server.Stop();
        }

        [Fact]
        public void ConnectingWhereNothingListensThrowsXError01()
        {
            TcpListener server = Listen();
            ushort port = PortOf(server);
            server.Stop();
            // Assert.Same requires the very XError01 instance to be thrown, not just an equal one.
            Assert.Same(Expections.XError01, Assert.ThrowsAny<System.Exception>(() => new Networker("127.0.0.1", port, 16, bytes => { })));
        }
    }
}
