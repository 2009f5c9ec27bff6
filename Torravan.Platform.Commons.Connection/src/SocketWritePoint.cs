/*
 * Queues outgoing bytes and sends them to a socket, either directly or through the SslStream given
 * to SetSsl. Write appends to the queue and registers the socket with the selector for writing.
 * Flush takes one buffer from the queue under the instance lock, sends it, and puts any unsent
 * tail back in the queue, registering again while bytes remain. SetSocket attaches a socket and
 * flushes data queued before it arrived; Close and Dispose drop any queued data.
 */
using System;
using System.Net.Sockets;
using System.Net.Security;
using Torravan.Platform.Commons.Logging;


namespace Torravan.Platform.Commons.Connection
{
    /// <summary>
    /// This class sends outgoing data to the socket.
    /// All outgoing data is stored in the output queue before it is sent.
    /// This write point is responsible for implementing the mutual exclusion among
    /// all writer client threads for the socket.
    /// </summary>
    internal class SocketWritePoint : AbstractLogEnabled, IWritePoint, IDisposable
    {
        private Socket sock;
        private bool m_bDisposed;
        private const string StopMessage = "stop";
        private SelectorManager selector;
        /// <summary>
        /// Close swaps this for a fresh queue, so bytes still pending at that moment are discarded
        /// rather than sent.
        /// </summary>
        private SyncMemoryQueue _msOutputQueue = new SyncMemoryQueue();
        /// <summary>
        /// -1 means no socket is attached; otherwise it holds the socket's OS handle and is used
        /// only in log messages.
        /// </summary>
        private int socket_id = -1;
        private ILogger ConnLogger = new NullLogger();
        private SslStream _ssl;
        
        public void SetSsl(SslStream ssl)
        {
            _ssl = ssl;
            // The queue gets the same MaxTlsPacketSize limit that Flush applies to each SslStream
            // write.
            _msOutputQueue.SetBlockSize((int)Torravan.Configuration.PsdkCustomization.MaxTlsPacketSize);
        }

        protected override void OnEnableLogging(ILogger logger)
        {
            base.OnEnableLogging(logger);
            // Per-send details go to this child logger rather than Logger, and the queue logs to
            // it as well.
            ConnLogger = logger.CreateChildLogger("Connection.Data");
            _msOutputQueue.EnableLogging(ConnLogger);
        }

        internal void LogState()
        {
            if (ConnLogger != null && ConnLogger.IsDebugEnabled)
            {
                ConnLogger.DebugFormat("Socket#{0} having {1} bytes for send", socket_id, _msOutputQueue.Length);
            }
        }

        /// <summary>
        /// Create instance of SocketWritePoint.
        /// </summary>
        /// <param name="slc">selector</param>
        internal SocketWritePoint(SelectorManager slc)
        {
            selector = slc;
            m_bDisposed = false;
        }

        /// <summary>
        /// Set IO Socket.
        /// </summary>
        /// <param name="sck">The input socket object.</param>
        public void SetSocket(Socket sck)
        {
            lock (this)
            {
                if (sck != null)
                {
                    if (sock == null)
                    {
                        m_bDisposed = false;
                        socket_id = (int)sck.Handle;
                        if (Logger.IsDebugEnabled)
                            Logger.DebugFormat("SocketWritePoint created for socket#{0}", socket_id);
                        sock = sck;
                    }
                }
                else
                {
                    if (sock != null)
                    {
                        // Passing null while a socket is attached closes it and returns without
                        // flushing. Passing null when none is attached falls through to Flush,
                        // which returns at once because sock is null.
                        Close();
                        return;
                    }
                }
                sock = sck;
                // This sends bytes that Write queued while no socket was attached.
                Flush();
            }
        }

        /// <summary>
        /// Adds data to the transport.
        /// </summary>
        /// <param name="bytes">data</param>
        /// <param name="offset">position</param>
        /// <param name="len">length</param>
        public void Write(byte[] bytes, int offset, int len)
        {
            lock (this)
            {
                // After Dispose, written data is dropped and only a debug message is logged.
                if (m_bDisposed)
                {
                    Logger.DebugFormat("Write to closed socket#{0}.", socket_id);
                    return;
                }

                if (sock == null)
                {
                    // The data is still queued, so a later SetSocket can deliver it.
                    Logger.DebugFormat("Write to null socket.");
                }
            }

            if (_msOutputQueue.Length > 0)
            {
                Logger.WarnFormat("Previuos data ({0} bytes) was not sent to socket#{1}", _msOutputQueue.Length, socket_id);
            }

            // The queue is written after the instance lock is released, so it can overlap a Flush
            // running on another thread.
            _msOutputQueue.Write(bytes, offset, len);

            if (selector != null)
            {
                selector.RegisterWriter(sock);
            }
        }

        /// <summary>
        /// Closes WritePoint and socket.
        /// </summary>
        public void Close()
        {
            lock (this)
            {
                if (sock != null)
                {
                    if (Logger.IsDebugEnabled)
                    {
                        Logger.Debug("SocketWritePoint closed for socket#" + socket_id);
                    }
                    // Shutdown is only attempted on a connected socket, because it throws on one
                    // that is not connected. Close still runs in both cases.
                    if (sock.Connected)
                    {
                        // there may not be an unhandled exception because this is the last handler
                        sock.Shutdown(SocketShutdown.Both);
                    }
                    sock.Close();
                    sock = null; //send -> unknown OK
                    socket_id = -1;
                }
                _msOutputQueue.Dispose();
                _msOutputQueue = new SyncMemoryQueue();
            }
        }

        /// <summary>
        /// Send data to the socket.
        /// </summary>
        public void Flush()
        {
            // This is a cheap check made without the lock; the socket state is checked again under
            // the lock below.
            if (_msOutputQueue.Length == 0 || sock == null || m_bDisposed)
            {
                return;
            }
            try
            {
                lock (this)
                {
                    if (sock != null && sock.Connected)
                    {
                        // Holding the queue's SyncObject keeps the Read and the later WriteBack of
                        // the remainder together against anything else that takes that lock.
                        lock (_msOutputQueue.SyncObject)
                        {
                            var buf = _msOutputQueue.Read();
                            if (buf == null)
                            {
                                return;
                            }

                            int wrn = buf.Length;
                            if (_ssl != null)
                            {
                                var port = Torravan.Configuration.PsdkCustomization.MaxTlsPacketSize;
                                // Each TLS write is capped. For example, with a limit of 16384 and
                                // a 20000-byte buffer, wrn is 16384, and the remaining 3616 bytes
                                // are returned to the queue.
                                if (buf.Length > (int)port) wrn = (int)port;
                                _ssl.Write(buf, 0, wrn);
                            }
                            else
                            {
                                // Send can accept fewer bytes than requested, so wrn may be
                                // smaller than buf.Length.
                                wrn = sock.Send(buf, 0, buf.Length, SocketFlags.None);
                            }
                                
                            if (ConnLogger.IsDebugEnabled)
                            {
                                ConnLogger.DebugFormat("{0} bytes has been sent to Socket#{1}, remained: {2} bytes", wrn, socket_id, buf.Length - wrn);
                            }
                            if (wrn < buf.Length)
                            {
                                // The unsent part starts at offset wrn in buf.
                                _msOutputQueue.WriteBack(buf, wrn, buf.Length - wrn);
                            }
                            // Registering again lets the rest of the data go out on a later send.
                            if (selector != null && _msOutputQueue.Length > 0)
                            {
                                selector.RegisterWriter(sock);
                            }                        
                        }
                    }
                    else
                    {
                        if (sock == null)
                        {
                            Logger.Debug("Can not send. Socket is null.");
                        }
                        else
                        {
                            Logger.DebugFormat("Can not send. Socket#{0} is not connected.", socket_id);
                        }
                    }
                }
            }
            catch (SocketException ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("SocketException: " + ex.Message, ex);
                }
                // Both handlers only log before rethrowing, so callers see the original exception.
                // Leaving the lock block releases the lock.
                throw;
            }
            catch (Exception ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("Exception:" + ex.Message, ex);
                }
                throw;
            }
        }

        /// <summary>
        /// Releases all resources used by this object.
        /// </summary>
        public void Dispose()
        {
            if (!m_bDisposed)
            {
                // The flag is set before Close, so a Write arriving during disposal returns early
                // instead of queueing.
                m_bDisposed = true;
                Close();
                sock = null;
                if (_msOutputQueue != null)
                {
                    _msOutputQueue.Dispose();
                }
                _msOutputQueue = null;
                selector = null;
                GC.SuppressFinalize(this);
            }
        }
    }
}
