/*
 * Tests CommonConnection against bare TcpListener sockets on the loopback address, and
 * PackedMessage and SyncMemoryQueue on their own. The connection tests cover closing from inside
 * the Opened handler, reopening after a refused connect, and the bytes a sent message puts on the
 * wire. Each connection test stops its listener and disposes the connection in a finally block, so
 * a failed assertion does not leave a port bound.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Torravan.Platform.Commons.Connection;
using Xunit;

namespace Torravan.Platform.Commons.Protocols.Tests
{
    /// <summary>
    /// Plain connections over 127.0.0.1 and the buffers they pack and queue their data in.
    /// </summary>
    public class ConnectionTests
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Binds port 0 so the system picks a port, then stops listening; connecting to the
        /// returned port is refused until a test listens on it again.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void ConnectionClosedWhileOpeningOpensAgainAndClosesWithoutError()
        {
            // Nothing accepts on this listener; the connect still completes through the listener's
            // backlog.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var connection = new CommonConnection("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            Exception closedCause = null;
            int closedCount = 0;
            // Kept in a variable so the same delegate can be unsubscribed before the second open.
            EventHandler closeOnOpened = (sender, e) => connection.Close();
            connection.Opened += closeOnOpened;
            connection.Closed += (sender, e) =>
            {
                closedCause = ((ConnectionEventArgs)e).Cause;
                closedCount++;
            };
            try
            {
                // The open sequence is still running when the Opened handler closes it.
                connection.Open(Wait);
                // Open returns even though the handler closed the connection, and exactly one
                // Closed event has been raised.
                Assert.Equal(ConnectionState.Closed, connection.State);
                Assert.Equal(1, closedCount);
                connection.Opened -= closeOnOpened;

                connection.Open(Wait);
                Assert.Equal(ConnectionState.Opened, connection.State);

                connection.Close();
                Assert.Equal(ConnectionState.Closed, connection.State);
                Assert.Equal(2, closedCount);
                // A Close requested by the caller reports no cause.
                Assert.Null(closedCause);
            }
            finally
            {
                connection.Dispose();
                listener.Stop();
            }
        }

        [Fact]
        public void ConnectionRefusedOnceOpensWhenTheServerIsUp()
        {
            int port = FreePort();
            var connection = new CommonConnection("127.0.0.1", port);
            // With no listener the open fails without throwing and leaves the connection Closed,
            // so the same object can be opened again below.
            connection.Open(Wait);
            Assert.Equal(ConnectionState.Closed, connection.State);

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            try
            {
                connection.Open(Wait);
                Assert.Equal(ConnectionState.Opened, connection.State);
            }
            finally
            {
                connection.Close();
                connection.Dispose();
                listener.Stop();
            }
        }

        [Fact]
        public void MessageWithAShortValueIsSentWithItsOtherAttributes()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var connection = new CommonConnection("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            try
            {
                connection.Open(Wait);
                using (Socket server = listener.AcceptSocket())
                {
                    var message = new ConnectionMessage(7);
                    message[1] = "hello";
                    message[2] = (short)5;
                    message[3] = "world";
                    connection.MessagePackager.SendMessage(message);

                    // Without a timeout a lost message would leave Receive blocked forever; with
                    // it, Receive throws and the test fails.
                    server.ReceiveTimeout = (int)Wait.TotalMilliseconds;
                    var received = new StringBuilder();
                    var buf = new byte[1024];
                    // TCP may deliver the packed message in several pieces, so reading goes on
                    // until both strings have arrived; only their presence is checked, not the
                    // byte layout.
                    while (!received.ToString().Contains("hello") || !received.ToString().Contains("world"))
                    {
                        int n = server.Receive(buf);
                        // Zero bytes means the client closed the socket before both strings
                        // arrived.
                        Assert.True(n > 0);
                        received.Append(Encoding.ASCII.GetString(buf, 0, n));
                    }
                }
            }
            finally
            {
                connection.Close();
                connection.Dispose();
                listener.Stop();
            }
        }

        [Fact]
        public void StringFillingTheBufferUpToItsLengthPrefixIsPacked()
        {
            // Header (9 bytes) and attribute id (4) leave 8179 bytes of the first 8 KB block;
            // the marker and the string fit, the 2-byte length prefix does not.
            var message = new PackedMessage(1, Encoding.UTF8);
            message.AddStringAttrib(1, new string('a', 8177));

            // A count of one shows the string was kept even though its length prefix does not fit
            // in the first block.
            Assert.Equal(1, message.GetNumAttr());
        }

        [Fact]
        public void WriteBackAfterTheBlockSizeChangedIsNotBlocked()
        {
            var queue = new SyncMemoryQueue(256);
            queue.Write(new byte[100], 0, 100);
            queue.WriteBack(new byte[10], 0, 10);
            // The pending head block is folded into the re-cut queue.
            queue.SetBlockSize(512);

            // Run on a task so a blocked WriteBack fails the ten-second wait instead of hanging
            // the test run.
            Task second = Task.Run(() => queue.WriteBack(new byte[10], 0, 10));

            Assert.True(second.Wait(Wait));
            // 100 bytes written plus two write-backs of 10 gives 120.
            Assert.Equal(120, queue.Length);
        }
    }
}
