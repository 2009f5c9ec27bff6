/*
 * Buffers received data blocks and error markers in arrival order, between the socket callbacks
 * that write them and a consumer that reads them. Read drains blocks under the lock and joins them
 * into one array, stopping at an error marker or once the total reaches the parse buffer size. An
 * error met after some data has been gathered is held back and returned by the next Read. As a
 * result, an error is reported only after the data received before it.
 */
using System;
using System.Collections;
using System.Net.Sockets;
using System.Threading;

using Torravan.Configuration;
using Torravan.Platform.Commons.Logging;


// ReSharper disable once CheckNamespace

 namespace Torravan.Platform.Commons.Connection
 {
   /// <summary>
   /// Marker placed in the block queue to carry an error in order with the data.
   /// </summary>
   internal class ExceptionWrapper
   {
      internal SocketError Error;
      internal Exception ExceptionValue;
   }

   public class SyncMemoryInputQueue : AbstractLogEnabled, IDisposable
   {
      private volatile bool _disposed;
      private readonly Queue _blockQueue;
      private readonly object _lockObject = new object();
      /// <summary>
      /// Total bytes in queued data blocks. Error markers are not counted.
      /// </summary>
      private long _usedBytes;
      /// <summary>
      /// An error found behind data during one Read is parked here and returned by the next Read.
      /// </summary>
      private volatile SocketError _socketError;
      private volatile Exception _exception;

      public SyncMemoryInputQueue()
      {
         _blockQueue = new Queue();
         _usedBytes = 0;
         _socketError = SocketError.NotInitialized;
      }

      public void Dispose()
      {
         if (_disposed == false)
         {
            lock (_lockObject)
            {
               if (_disposed)
               {
                  return;
               }

               while (_blockQueue.Count > 0)
               {
                  _blockQueue.Dequeue();
               }

               _disposed = true;
            }
         }
      }

      /// <summary>
      /// Null or empty blocks are dropped, so every queued data block holds at least one byte.
      /// </summary>
      public void Write(byte[] data)
      {
         if (_disposed)
         {
            return;
         }

         if (data == null || data.LongLength == 0)
         {
            return;
         }

         lock (_lockObject)
         {
            _usedBytes += data.LongLength;
            _blockQueue.Enqueue(data);
         }
      }

      public void Write(SocketError socketError, Exception exception)
      {
         lock (_lockObject)
         {
            ExceptionWrapper wrapper = new ExceptionWrapper {Error = socketError, ExceptionValue = exception};
            _blockQueue.Enqueue(wrapper);
         }
      }

      /// <summary>
      /// Example: with blocks of 300 and 500 bytes followed by an error marker, Read returns one
      /// 800-byte array and parks the error. The next Read returns null with that error and
      /// exception.
      /// </summary>
      public byte[] Read(out SocketError socketError, out Exception exception, AutoResetEvent eventNotEmpty)
      {
         int size = 0;
         Queue queue = new Queue();

         lock (_lockObject)
         {
            // read current values
            exception = _exception;
            _exception = null;
            socketError = _socketError;
            _socketError = SocketError.NotInitialized;

            // A parked exception is returned here, ahead of any data queued since. Read also
            // returns null after Dispose or when the queue is empty.
            if (_disposed || exception != null || _blockQueue.Count == 0)
            {
               return null;
            }

            while (_blockQueue.Count > 0)
            {
               object data = _blockQueue.Dequeue();

               ExceptionWrapper wrapper = data as ExceptionWrapper;
               if (wrapper != null)
               {
                  if (size == 0)
                  {
                     exception = wrapper.ExceptionValue;
                     socketError = wrapper.Error;
                     return null;
                  }

                  // exception has arrived, but we have some data to return
                  // so don't return exception, save it to return it in next Read() call
                  // and take data
                  _exception = wrapper.ExceptionValue;
                  _socketError = wrapper.Error;
                  break;
               }

               byte[] block = (byte[]) data;
               _usedBytes -= block.LongLength;
               size += block.Length;
               queue.Enqueue(block);

               // The batch stops once it reaches the parse buffer size, so it can exceed that size
               // by up to one block.
               if (size >= (int) PsdkCustomization.DefaultParseBufferSize)
               {
                  // Data volume of one parse buffer will be enough ...
                  break;
               }
            }

            // If blocks remain, the caller's event is set again so the consumer comes back for
            // them.
            if (eventNotEmpty != null && _blockQueue.Count > 0)
            {
               eventNotEmpty.Set();
            }
         }

         if (size == 0)
         {
            return null;
         }

         // Join copies of data blocks to one on
         byte[] b = new byte[size];
         int destPosition = 0;
         while (queue.Count > 0)
         {
            byte[] partialCopy = (byte[]) queue.Dequeue();
            System.Array.Copy(partialCopy, 0, b, destPosition, partialCopy.Length);
            destPosition += partialCopy.Length;
         }

         return b;
      }

      /// <summary>
      /// Interlocked.Read gives an untorn 64-bit read without taking the lock.
      /// </summary>
      public long Length
      {
         get { return Interlocked.Read(ref _usedBytes); }
      }
   }
}
