/*
 * Wraps a connected socket, optionally read and written through an SslStream, as an asynchronous
 * byte pipe for one connection. Outgoing bytes go from Write into a SyncMemoryQueue and are sent
 * one block at a time by a chain of send callbacks that call StartWrite again until the queue
 * drains, while Flush blocks on _isWriteQueueEmpty until that happens. Incoming bytes are received
 * into one reused buffer, copied into a SyncMemoryInputQueue, and the selector is notified so a
 * consumer calls Read. Errors from either direction are queued into the input queue as markers, so
 * Read reports them in order with the data. SetSocket has to come before reads or sends can start,
 * and Close and Dispose tear down the socket and both queues.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading;

using Torravan.Configuration;
using Torravan.Platform.Commons.Logging;


 namespace Torravan.Platform.Commons.Connection
 {
   //############################################################################
   //#### SocketReadWritePoint
   //############################################################################
   internal class SocketReadWritePoint : AbstractLogEnabled, IWritePoint, IDisposable, ISocketReadWritePoint
   {
      #region Fields

      /// <summary>
      /// These flags are volatile because Write, StartRead and the I/O completion callbacks, which
      /// run on pool threads, read them outside any lock.
      /// </summary>
      private volatile bool _disposed;
      private volatile bool _closed;

      /// <summary>
      /// These flags allow at most one send and one receive to be outstanding at a time. Each is
      /// set under _syncObject before the async call and cleared in its completion callback.
      /// </summary>
      private volatile bool _isWriteStarted;
      private volatile bool _isReadStarted;

      /// <summary>
      /// Holds the block currently being sent. WriteCallBack reads it again to push any unsent tail
      /// back to the front of the output queue.
      /// </summary>
      private byte[] _writeBuffer;

      /// <summary>
      /// Every read reuses this single receive buffer, so SaveReadResult copies each result out
      /// before the next receive can overwrite it.
      /// </summary>
      private readonly byte[] _readBuffer = new byte[(int) PsdkCustomization.DefaultReceiveBufferSize];

      private Socket _socket;
      private SslStream _ssl;
      private int _socketId = -1;

      private SyncMemoryQueue _msOutputQueue = new SyncMemoryQueue();
      private SyncMemoryInputQueue _msInputQueue = new SyncMemoryInputQueue();

      private readonly object _syncObject = new object();
      private SelectorManager _selector;

      private volatile bool _isEmpty = true;

      /// <summary>
      /// Counts bytes accepted by Write and not yet reported sent by WriteCallBack. It is changed
      /// only through Interlocked, and it decides when the output side counts as empty.
      /// </summary>
      private int _outBufferUsedBytes;

      /// <summary>
      /// When true, each completed read starts the next one straight away. When false, a new read
      /// starts only through StartRead or ReStartRead.
      /// </summary>
      private bool _continuouslyReading = true;
      internal int OutBufferUsedBytes
      {
        get
        {
          return _outBufferUsedBytes;
        }
      }

      /// <summary>
      /// Signalled while nothing is left to send, or after an error or Close. Flush blocks on it.
      /// </summary>
      private readonly ManualResetEvent _isWriteQueueEmpty = new ManualResetEvent(true);
      private readonly ManualResetEvent _isUnlocked = new ManualResetEvent(true);

      /// <summary>
      /// Text form of the remote endpoint, captured once in SetSocket and used only in log
      /// messages.
      /// </summary>
      private string _remoteEndPoint;
      private ILogger _logger = new NullLogger();
      private readonly CommonConnection _connection;

      #endregion

      #region ctor

      public SocketReadWritePoint(SelectorManager selector, CommonConnection connection)
      {
         _selector = selector;
         _connection = connection;
      }

      public bool ContinuouslyReading
      {
         get
         {
            return _continuouslyReading;
         }
         // Turning reading on starts a receive at once if none is pending. Turning it off lets the
         // current receive finish, and the callbacks then start no further one.
         set
         {
            _continuouslyReading = value;
            if (_continuouslyReading)
            {
               StartRead();
            }
         }
      }

      #endregion

      #region IWritePoint

      /// <summary>
      /// Reads and sends started after this call go through the stream instead of the raw socket.
      /// </summary>
      public void SetSsl(SslStream ssl)
      {
         lock (_syncObject)
         {
            _ssl = ssl;
         }
      }

      /// <summary>
      /// A new socket is adopted only when none is held, and a null argument closes the current
      /// one. A second non-null socket passed while one is held is ignored, apart from the flush at
      /// the end.
      /// </summary>
      public void SetSocket(Socket socket)
      {
         lock (this)
         {
            if (socket != null)
            {
               if (_socket == null)
               {
                  // Clears the disposed flag so that Read returns data again for this socket.
                  _disposed = false;

                  // The handle value serves only as an id in log messages.
                  _socketId = (int) socket.Handle;
                  if (Logger != null && Logger.IsDebugEnabled)
                  {
                    Logger.DebugFormat("SocketReadWritePoint created for socket#{0}", _socketId);
                  }

                  _socket = socket;
                  var addressFamily = AddressFamily.Unknown;
                  _remoteEndPoint = "<unknown address>";
                  try
                  {
                     if (_socket.Connected)
                     {
                        addressFamily = _socket.AddressFamily;
                        EndPoint endpoint = _socket.RemoteEndPoint;
                        if (endpoint != null)
                        {
                           _remoteEndPoint = endpoint.ToString();
                        }
                     }
                  }
                  catch (Exception ex)
                  {
                    if (Logger != null && Logger.IsDebugEnabled)
                    {
                      Logger.DebugFormat("SocketReadWritePoint can't obtain remote address for socket#{0} (Socket family = {1}). Exception:  {2}", _socketId, addressFamily, ex);
                    }

                     SocketException socketException = ex as SocketException;
                     if (socketException != null)
                     {
                        SetError(socketException.SocketErrorCode, socketException);
                     }

                     // If the address lookup failed and the socket is no longer connected, neither
                     // reading nor the final flush runs.
                     if (!_socket.Connected)
                     {
                        return;
                     }
                  }

                  StartRead();
               }
            }
            else if (_socket != null)
            {
               // A null socket means detach: Close shuts down and drops the current socket, and
               // nothing is flushed.
               Close();
               return;
            }

            // Blocks the caller, while it still holds the lock on this object, until the output
            // queue reports empty.
            Flush();

            if (Logger != null && Logger.IsDebugEnabled && (_socket != null))
            {
              Logger.DebugFormat("SocketReadWritePoint is set for socket#{0} (Socket family = {1}).", _socketId, _socket.AddressFamily);
            }
         }
      }

      /// <summary>
      /// Reports an error to the reader side in three steps. It puts a marker into the input queue
      /// so the error arrives in order after data already received, wakes the selector so the
      /// consumer calls Read, and sets the write-empty event so a blocked Flush returns.
      /// </summary>
      private void SetError(SocketError err, Exception ex)
      {
         SyncMemoryInputQueue queue = _msInputQueue;
         if (queue != null)
         {
            queue.Write(err, ex);
         }

         SelectorManager selectorManager = _selector;
         if (selectorManager != null)
         {
            selectorManager.NotifyDataReady();
         }

         _isWriteQueueEmpty.Set();
      }

      /// <summary>
      /// Messages from the output queue go to a child logger named "Connection.Data", separate from
      /// this object's own Logger.
      /// </summary>
      protected override void OnEnableLogging(ILogger logger)
      {
         base.OnEnableLogging(logger);
         _logger = logger.CreateChildLogger("Connection.Data");
         _msOutputQueue.EnableLogging(_logger);
      }

     internal void LogState()
     {
       if (_logger != null && _logger.IsDebugEnabled)
       {
         // Adding zero through Interlocked gives an atomic read of the counter.
         _logger.DebugFormat("Socket#{0} having {1} bytes for send", _socketId, Interlocked.Add(ref _outBufferUsedBytes, 0));
       }
     }


     /// <summary>
     /// Queues bytes for sending and starts a send if none is running, without waiting for the
     /// bytes to reach the socket. Calls made after Close, and zero-length calls, are ignored.
     /// </summary>
     public void Write(byte[] bytes, int offset, int len)
      {
         if (_closed || len == 0)
         {
            return;
         }
         
         _msOutputQueue.Write(bytes, offset, len);

         // Clears the empty flag, which also resets the Flush event, unless the running total
         // comes to zero. For example, 0 + 100 = 100 marks the output as non-empty.
         SetEmpty(Interlocked.Add(ref _outBufferUsedBytes, len) == 0);


         // The hex dump is built only when debug logging and the Write bit of the traffic-logging
         // setting are both on, because LogDump allocates a string of roughly four characters per
         // payload byte.
         if (Logger != null && Logger.IsDebugEnabled && ((PsdkCustomization.LogNetworkTraffic.Value & LogNetworkTraffic.Write) == LogNetworkTraffic.Write))
         {
         
            Logger.DebugFormat("[Connection={2}][SocketReadWritePoint.Write] Sending {0} bytes: \n{1}", len, LogDump(bytes, offset, len), 
            _connection.LogObject);
         }

         StartWrite();
      }

      /// <summary>
      /// Formats bytes as a hex dump. Each row holds an offset, 16 hex bytes split into two groups
      /// of 8, and the same bytes as characters. For 20 bytes this gives two rows, at 0x0000 and
      /// 0x0010, the second holding 4 bytes and 12 padded slots.
      /// </summary>
      private string LogDump(byte[] data, int offset, int len)
      {
         // The capacity is only an estimate of the output size, and the builder grows if it falls
         // short. For 20 bytes the estimate is 20*4 + 17*2 = 114 characters.
         StringBuilder sb = new StringBuilder(len * 4 + (17 * ((len >> 4) + 1)));
         int addr = 0;
         // Offsets use eight hex digits once the payload exceeds 65535 bytes, and four digits
         // otherwise.
         string fmt = len > 0xffff ? "X8" : "X4";
         while (len > 0)
         {
            sb.Append("0x").Append(addr.ToString(fmt)).Append(" | ");
            for (int i = 0; i < 16; i++)
            {
               // On the last row, positions past the end of the data are padded so the character
               // column stays aligned.
               if (i < len)
               {
                  sb.Append(data[offset + i].ToString("X2")).Append(" ");
               }
               else
               {
                  sb.Append("   ");
               }

               if (i % 8 == 7)
               {
                  sb.Append(" ");
               }
            }


            sb.Append("|");
            for (int i = 0; i < 16; i++)
            {
               if (i < len)
               {
                  // Each byte is cast straight to a char, so bytes above 127 show as Latin-1
                  // characters rather than decoded text, and control characters become spaces.
                  char c = (char) data[offset + i];
                  if (Char.IsControl(c))
                  {
                     c = ' ';
                  }

                  sb.Append(c);
               }
               else
               {
                  sb.Append(" ");
               }
            }

            sb.Append('|').AppendLine();
            // On the last row len can go to zero or below, which ends the loop.
            len -= 16;
            offset += 16;
            addr += 16;
         }

         return sb.ToString();
      }

      /// <summary>
      /// Returns the next batch of received bytes, or null together with the error and exception
      /// taken from the input queue. It also returns null, with no error, after Dispose or when
      /// nothing is queued.
      /// </summary>
      public byte[] Read(out SocketError socketError, out Exception exception)
      {
         socketError = SocketError.NotInitialized;
         byte[] buffer;
         exception = null;

         if (_disposed)
         {
            return null;
         }

         if (_msInputQueue == null)
         {
            return null;
         }

         // The selector's data-ready event is passed in so the queue can signal it again when
         // blocks remain after this batch.
         buffer = _msInputQueue.Read(out socketError, out exception, _selector != null ? _selector.DataReadyEvent : null);
         // An empty result on a socket that is no longer connected becomes a ConnectionException,
         // which wraps any exception the queue returned.
         if (buffer == null && _socket != null && !_socket.Connected)
         {
            exception = new ConnectionException(string.Format("Can't read data from socket [{0}]. Connection was closed.", _socketId), exception);
         }

         if (Logger != null && Logger.IsDebugEnabled && (buffer != null) && (((LogNetworkTraffic)PsdkCustomization.LogNetworkTraffic & LogNetworkTraffic.Read) == LogNetworkTraffic.Read) )
         {
          
            Logger.DebugFormat("[Connection={2}][SocketReadWritePoint.Read] Readed {0} bytes: \n{1}", buffer.Length, LogDump(buffer, 0, buffer.Length), 
            _connection.LogObject);
         }

         return buffer;
      }

      /// <summary>
      /// Waits until all queued output has been sent. It returns at once if nothing is counted as
      /// pending and no send is running, and after Close it only logs.
      /// </summary>
      public void Flush()
      {
         lock (_syncObject)
         {
            if (_closed)
            {
               if (Logger != null && Logger.IsDebugEnabled)
               {
                 Logger.Debug("SocketWritePoint.Flush: SocketWritePoint is closed for socket#" + (_socketId<0 && _remoteEndPoint!=null ? _remoteEndPoint : _socketId.ToString("D")));
               }
               
               return;
            }
         }

         // These atomic reads of the byte counter and queue length serve only the decision below
         // and the log messages.
         int bufSize = Interlocked.Add(ref _outBufferUsedBytes, 0);
         long queueSize = _msOutputQueue.Length;
         if ((bufSize > 0) || _isWriteStarted)
         {
            if (Logger != null && Logger.IsDebugEnabled)
            {
              Logger.DebugFormat("SocketWritePoint is waiting for writing {1}({2}) bytes for socket#{0}", _socketId, bufSize, queueSize);
            }

            // Starts a send in case none is running, so that something will end the wait below.
            StartWrite();

            // There is no timeout. The wait ends through SetEmpty(true), through GetWriteBuffer
            // finding nothing to send, or through SetError.
            _isWriteQueueEmpty.WaitOne();

            bufSize = Interlocked.Add(ref _outBufferUsedBytes, 0);
            queueSize = _msOutputQueue.Length;
            if (Logger != null && Logger.IsDebugEnabled)
            {
              Logger.DebugFormat("SocketWritePoint has waited of event 'OnEmpty' from WriteQueue for socket#{0}. Unsent bytes: {1}({2})", _socketId, bufSize, queueSize);
            }
         }
      }

      /// <summary>
      /// Runs only once. The unlocked check skips the lock on repeat calls, and the check inside
      /// the lock stops two threads from both closing.
      /// </summary>
      public void Close()
      {
         if (_closed)
         {
            return;
         }

         lock (this)
         {
            if (_closed)
            {
               return;
            }

            _closed = true;

            if (_socket != null)
            {
               try
               {
                  // Shutdown is tried only on a connected socket. A SocketException from Shutdown
                  // or Close is treated as the socket being closed already.
                  if (_socket.Connected)
                  {
                     _socket.Shutdown(SocketShutdown.Both);
                  }

                  _socket.Close();
                  if (Logger != null && Logger.IsDebugEnabled)
                  {
                     Logger.Debug("SocketWritePoint is closed for socket#" + _socketId);
                  }
               }
               catch (SocketException)
               {
                  if (Logger != null && Logger.IsDebugEnabled)
                  {
                     Logger.Debug("SocketWritePoint is already closed for socket#" + _socketId);
                  }
               }

               // With the id back at -1, the log message in Flush can fall back to the remote
               // endpoint text.
               _socket = null;
               _socketId = -1;
            }

            if (_msOutputQueue != null)
            {
               _msOutputQueue.Dispose();
            }

            // Fresh empty queues replace the disposed ones, so later calls find usable, empty
            // queues.
            _msOutputQueue = new SyncMemoryQueue();

            if (_msInputQueue != null)
            {
               _msInputQueue.Dispose();
            }

            _msInputQueue = new SyncMemoryInputQueue();

            // Marks the output as empty and sets the Flush event, so any thread blocked in Flush
            // returns.
            SetEmpty(true);
         }
      }

      #endregion

      #region IDispose

      /// <summary>
      /// Close handles the socket and releases Flush waiters. The queues are then disposed and set
      /// to null, and Read returns null from then on.
      /// </summary>
      public void Dispose()
      {
         if (!_disposed)
         {
            Close();

            _socket = null;
            _ssl = null;
            _closed = true;
            SetEmpty(true);

            if (_msOutputQueue != null)
            {
               _msOutputQueue.Dispose();
            }

            _msOutputQueue = null;

            if (_msInputQueue != null)
            {
               _msInputQueue.Dispose();
            }

            _msInputQueue = null;
            _selector = null;
            GC.SuppressFinalize(this);

            _disposed = true;
         }
      }

      #endregion

      /// <summary>
      /// Clears the pending-read flag and starts a new receive. Reads ended by an error leave the
      /// flag set, so this method is how reading resumes.
      /// </summary>
      internal void ReStartRead()
      {
         lock (_syncObject)
         {
            _isReadStarted = false;
            StartRead();
         }
      }

      /// <summary>
      /// Starts one asynchronous receive into _readBuffer, but only if none is pending, the point
      /// is not closed and the socket is connected.
      /// </summary>
      internal void StartRead()
      {
         if (_isReadStarted || _closed)
         {
            return;
         }

         // The socket is copied to a local so the check and the receive use the same object even
         // if Close clears the field meanwhile.
         Socket socket = _socket;
         // The flag is checked again under the lock so two callers cannot both start a receive
         // into the shared buffer.
         lock (_syncObject)
         {
            if (_isReadStarted || _closed || socket == null || !socket.Connected)
            {
               return;
            }

            _isReadStarted = true;
         }

         try
         {
            if (_ssl != null)
            {
               _ssl.BeginRead(_readBuffer, 0, _readBuffer.Length, ReadCallBackSSL, this);
            }
            else
            {
               socket.BeginReceive(_readBuffer, 0, _readBuffer.Length, SocketFlags.None,
                                   ReadCallBack, this);
            }
         }
         catch (SocketException ex)
         {
            // A SocketException closes the connection before the error is queued. Other exceptions
            // are only reported.
            Close();
            SetError(ex.SocketErrorCode, ex);
         }
         catch (Exception ex)
         {
            SetError(SocketError.NotInitialized, ex);
         }
      }

      /// <summary>
      /// Completes a raw-socket receive, stores the data and, when continuous reading is on, chains
      /// the next receive. Paths that report an error or end the loop return before the
      /// pending-read flag is cleared.
      /// </summary>
      private void ReadCallBack(IAsyncResult ar)
      {
         try
         {
            SocketError socketErrorCode;
            int size = _socket.EndReceive(ar, out socketErrorCode);
            
            if (socketErrorCode != SocketError.Success)
            {
              if (Logger != null && Logger.IsDebugEnabled)
              {
                Logger.Debug(string.Format("Error read data from socket {0}: Error code: {1}", _socketId, socketErrorCode));
              }

              // A failed receive that still delivered bytes is logged and its bytes are kept. Only
              // a failure that delivered no data is reported as an error.
              if (size <= 0)
              {
                SetError(socketErrorCode, new SocketException((int) socketErrorCode));
                return;
              }
            }

            // A zero-length receive on a connected socket means the remote side closed it. If the
            // socket is already disconnected and no error code was returned, the read loop simply
            // ends without reporting an error.
            if (size > 0)
            {
               SaveReadResult(size);
            }
            else if (_socket.Connected)
            {
               SetError(SocketError.ConnectionAborted, new ConnectionException("[Connection aborted] Can't receive data from socket#" + _socketId + ". Connection was closed by remote host."));
               return;
            }
            else
            {
               return;
            }
         }
         catch (SocketException ex)
         {
            // WouldBlock is not reported. It falls through so the next receive can start.
            if (ex.SocketErrorCode != SocketError.WouldBlock)
            {
               SetError(ex.SocketErrorCode, ex);
               return;
            }
         }
         catch (Exception ex)
         {
            SetError(SocketError.NotInitialized, ex);
            return;
         }

         // The flag is cleared under the same lock that StartRead takes, so the chained StartRead
         // sees it cleared.
         lock (_syncObject)
         {
            _isReadStarted = false;
            if (_continuouslyReading)
            {
               StartRead();
            }
         }
      }

      /// <summary>
      /// Follows the same flow as ReadCallBack for the SslStream path. EndRead returns only a byte
      /// count, so there is no error code to inspect.
      /// </summary>
      private void ReadCallBackSSL(IAsyncResult ar)
      {
         try
         {
            int size = _ssl.EndRead(ar);

            if (size > 0)
            {
               SaveReadResult(size);
            }
            else if (_socket.Connected)
            {
               SetError(SocketError.ConnectionAborted, new ConnectionException("[Connection aborted] Can't receive data from socket#" + _socketId + ". Connection was closed by remote host."));
               return;
            }
            else
            {
               return;
            }
         }
         catch (SocketException ex)
         {
            if (ex.SocketErrorCode != SocketError.WouldBlock)
            {
               SetError(ex.SocketErrorCode, ex);
               return;
            }
         }
         catch (Exception ex)
         {
            SetError(SocketError.NotInitialized, ex);
            return;
         }

         lock (_syncObject)
         {
            _isReadStarted = false;
            if (_continuouslyReading)
            {
               StartRead();
            }
         }
      }

      /// <summary>
      /// Copies exactly the received bytes out of the shared buffer, which the next receive reuses,
      /// and queues them for Read. Nothing is stored once Dispose has set the queue to null.
      /// </summary>
      private void SaveReadResult(int readedSize)
      {
         if (_msInputQueue != null)
         {
            byte[] readedBytes = new byte[readedSize];
            Array.Copy(_readBuffer, 0, readedBytes, 0, readedSize);

            _msInputQueue.Write(readedBytes);
            if (_selector != null)
            {
               _selector.NotifyDataReady();
            }
         }
      }

      /// <summary>
      /// Closes the point when the socket is gone or disconnected, so no send is started on it.
      /// </summary>
      private bool CheckDisconnected()
      {
         Socket socket = _socket;
         if ((socket == null) || (!socket.Connected))
         {
            Close();
            return true;
         }

         return false;
      }

      /// <summary>
      /// Loads the next block to send into _writeBuffer and returns whether a send should start.
      /// Every false result leaves the Flush event set, either directly or through Close or
      /// SetEmpty.
      /// </summary>
      private bool GetWriteBuffer()
      {
         if (_isEmpty || _closed)
         {
            _isWriteQueueEmpty.Set();
            return false;
         }

         if (CheckDisconnected())
         {
            return false;
         }

         // The queue can return null even while _isEmpty is false, for example when its own byte
         // count reads zero.
         _writeBuffer = _msOutputQueue.Read();
         if (_writeBuffer == null)
         {
            SetEmpty(true);
            return false;
         }

         return true;
      }

      /// <summary>
      /// Starts one asynchronous send of the next queued block. While a send is in progress,
      /// further calls return at once, and WriteCallBack chains the next block.
      /// </summary>
      private void StartWrite()
      {
         if (_isWriteStarted)
         {
            return;
         }

         // GetWriteBuffer runs under the lock so only one caller can take a block from the queue
         // and mark a send as started.
         lock (_syncObject)
         {
            if (_isWriteStarted)
            {
               return;
            }

            _isWriteStarted = GetWriteBuffer();
            if (!_isWriteStarted)
            {
               return;
            }
         }

         try
         {
           CommonConnection connection = _connection;
           if (connection!=null)
           {
             // The connection is notified before each send.
             connection.UpdateAddp();
           }


            if (_ssl != null)
            {
               // SslStream.EndWrite reports no byte count, so the block length travels in the
               // async state for WriteCallBack to read.
               _ssl.BeginWrite(_writeBuffer, 0, _writeBuffer.Length, WriteCallBack,
                               new SslAsyncSendState
                                  {
                                     CountBytes = _writeBuffer.Length,
                                     WritePoint = this
                                  });
            }
            else
            {
               _socket.BeginSend(_writeBuffer, 0, _writeBuffer.Length, SocketFlags.None,
                                 WriteCallBack, this);
            }
         }
         catch (SocketException ex)
         {
            SetError(ex.SocketErrorCode, ex);
         }
         catch (Exception ex)
         {
            SetError(SocketError.NotInitialized, ex);
         }
      }

      /// <summary>
      /// Completes a send, accounts for the bytes that went out and chains the next send. For
      /// example, if a 1000-byte block sends only 600 bytes, the remaining 400 go back to the front
      /// of the queue. The counter drops by 600, so those 400 still count as pending.
      /// </summary>
      private void WriteCallBack(IAsyncResult ar)
      {
         try
         {
            int size = 0;
            if (_ssl != null)
            {
               _ssl.EndWrite(ar);
               // On the SSL path the whole block counts as sent.
               SslAsyncSendState sslState = ar.AsyncState as SslAsyncSendState;
               if (sslState != null)
               {
                  size = sslState.CountBytes;
               }
            }
            else
            {
               SocketError socketErrorCode;
               size = _socket.EndSend(ar, out socketErrorCode);

               if (socketErrorCode != SocketError.Success)
               {
                 if (Logger != null && Logger.IsDebugEnabled)
                 {
                   Logger.Debug(string.Format("Error write data in socket {0}: Error code: {1}", _socket.Handle, socketErrorCode));
                 }
               }

               if (size != _writeBuffer.Length && _msOutputQueue != null)
               {
                  _msOutputQueue.WriteBack(_writeBuffer, size, _writeBuffer.Length - size);
               }
            }

            // When the counter reaches zero, the output is marked empty and Flush waiters are
            // released.
            SetEmpty(Interlocked.Add(ref _outBufferUsedBytes, -size) == 0);

         }
         catch (SocketException ex)
         {
            SetError(ex.SocketErrorCode, ex);
            return;
         }
         catch (Exception ex)
         {
            SetError(SocketError.NotInitialized, ex);
            return;
         }

         // Clearing the flag and starting the next send happen under the lock that StartWrite
         // takes, so no other caller can slip in between.
         lock (_syncObject)
         {
            _isWriteStarted = false;
            StartWrite();
         }
      }

      /// <summary>
      /// Keeps _isEmpty and the Flush event in step: empty sets the event, and non-empty resets it
      /// so that Flush will wait.
      /// </summary>
      private void SetEmpty(bool value)
      {
         _isEmpty = value;
         if (value)
         {
            _isWriteQueueEmpty.Set();
         }
         else
         {
            _isWriteQueueEmpty.Reset();
         }
      }

      /// <summary>
      /// Async state for SSL writes, carrying the byte count that EndWrite does not return.
      /// </summary>
      private class SslAsyncSendState
      {
         public SocketReadWritePoint WritePoint { get; set; }

         public int CountBytes { get; set; }
      }
   }
}
