/*
 * Holds outgoing bytes as a FIFO of fixed-size blocks between writers and a single sender. Write
 * fills a partial tail block and moves it into the queue each time it fills. Read hands out, in
 * order, a written-back remainder if there is one, else the oldest full block, else a copy of the
 * tail. WriteBack puts unsent bytes from a partial send ahead of everything else, and only one
 * remainder can be pending at a time. With watermarks enabled, each Write waits up to a configured
 * interval while the count stays above the high mark, until reads bring it under the low mark.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

using Torravan.Configuration;
using Torravan.Platform.Commons.Logging;

// ReSharper disable once CheckNamespace
namespace Torravan.Platform.Commons.Connection
{
   public class SyncMemoryQueue : AbstractLogEnabled, IDisposable
   {
      /// <summary>
      /// Block sizes passed to SetBlockSize are clamped to this range, so 100 becomes 256 and
      /// 100000 becomes 65536.
      /// </summary>
      internal const int MinBlockSize = 256;
      internal const int MaxBlockSize = 65536;

      private readonly Queue _blockQueue;

      /// <summary>
      /// Current block size. Write moves the tail into the queue whenever it fills to this size.
      /// </summary>
      private int _blockSize;
      private volatile bool _disposed;
      private long _usedBytes;

      private readonly object _lockObject = new object();
      /// <summary>
      /// Reset when the byte count rises above the high watermark and set again once it falls below
      /// the low watermark. Write waits on it with a timeout.
      /// </summary>
      private readonly ManualResetEvent _notFullState = new ManualResetEvent(true);
      /// <summary>
      /// Reset while a written-back block is pending, so a second WriteBack waits until Read or
      /// RearrangeQueue consumes that block.
      /// </summary>
      private readonly ManualResetEvent _writeBackUnlock = new ManualResetEvent(true);
      private readonly bool _useWaterMarks = (bool) PsdkCustomization.OutputBufferEnableWatermark;
      private readonly int _waitInterval = (int) PsdkCustomization.OutputBufferWaitInterval;

      /// <summary>
      /// stores the remaining bytes less than _blockSize
      /// </summary>
      private byte[] _lastBlock;

      /// <summary>
      /// number of uesd bytes in _lastBlock
      /// </summary>
      private int _lastBlockUsed;

      /// <summary>
      /// Bytes put back by WriteBack. Read returns this block before any other data.
      /// </summary>
      private byte[] _firstBlock;

      private int _firstBlockUsed;

      public object SyncObject
      {
         get { return _lockObject; }
      }

      /// <summary>
      /// Returns current number of bytes in queue
      /// </summary>
      public long Length
      {
         get
         {
            long length;

            lock (_lockObject)
            {
               length = _usedBytes;
            }

            return length;
         }
      }


      public SyncMemoryQueue()
         : this((int) PsdkCustomization.DefaultSendBufferSize)
      {
      }

      public SyncMemoryQueue(int blockSize)
      {
         _disposed = false;
         _blockQueue = new Queue();
         _notFullState.Set();
         _writeBackUnlock.Set();
         _usedBytes = 0;
         _lastBlockUsed = 0;
         _lastBlock = null;
         // SetBlockSize also allocates the first tail block through RearrangeQueue, and Write
         // relies on that block existing.
         SetBlockSize(blockSize);
      }

      /// <summary>
      /// Set queue block size, this value effect on append behavior.
      /// </summary>
      /// <param name="size">new block size</param>
      public void SetBlockSize(int size)
      {
         if (size < MinBlockSize)
         {
            size = MinBlockSize;
         }

         if (size > MaxBlockSize)
         {
            size = MaxBlockSize;
         }

         lock (_lockObject)
         {
            _blockSize = size;

            // Existing data is re-split so that every queued block has the new size.
            RearrangeQueue();
         }
      }

      internal void ResetBlockSize()
      {
         SetBlockSize((int) PsdkCustomization.DefaultSendBufferSize);
      }

      /// <summary>
      /// Rearranges current queue blocks by the current block size
      /// </summary>
      private void RearrangeQueue()
      {
         if (_disposed)
         {
            return;
         }

         if (Logger != null && Logger.IsDebugEnabled)
         {
            Logger.Debug(string.Format("Set Queue granularity [{0}]", _blockSize));
         }

         lock (_lockObject)
         {
            // All pending bytes are gathered in order, write-back block first, into one buffer and
            // then cut again into full blocks plus a tail. For 700 bytes and a block size of 256,
            // this yields two 256-byte blocks and a 188-byte tail.
            byte[] buffer = new byte[_usedBytes];
            long pos = 0;

            //copy firstBlock
            if (_firstBlockUsed > 0)
            {
               Array.Copy(_firstBlock, 0, buffer, pos, _firstBlockUsed);
               pos += _firstBlockUsed;
               _firstBlockUsed = 0;
               _firstBlock = null;
               // The write-back slot is now free, so a waiting WriteBack can proceed.
               _writeBackUnlock.Set();
            }

            //copy core blocks
            while (_blockQueue.Count > 0)
            {
               byte[] currentBlock = (byte[]) _blockQueue.Dequeue();
               Array.Copy(currentBlock, 0, buffer, pos, currentBlock.Length);
               pos += currentBlock.Length;
            }

            //copy lastBlock
            if (_lastBlockUsed > 0)
            {
               Array.Copy(_lastBlock, 0, buffer, pos, _lastBlockUsed);
               _lastBlockUsed = 0;
            }

            //distribute buffer by _blockSize blocks
            pos = 0;
            _lastBlock = new byte[_blockSize];
            while (pos < _usedBytes)
            {
               int lenToRead = (int) Math.Min(_blockSize, _usedBytes - pos);
               // Only the last piece can be shorter than a block, and it becomes the tail instead
               // of a queued block.
               if (lenToRead == _blockSize)
               {
                  byte[] block = new byte[_blockSize];
                  Array.Copy(buffer, pos, block, 0, lenToRead);
                  _blockQueue.Enqueue(block);
               }
               else
               {
                  Array.Copy(buffer, pos, _lastBlock, 0, lenToRead);
                  _lastBlockUsed = lenToRead;
               }

               pos += lenToRead;
            }

            // Wakes any thread in WriteBack that is waiting on this lock for the slot to free up.
            Monitor.PulseAll(_lockObject);
         }
      }

      private void CheckHighWaterMark()
      {
         if (_useWaterMarks == false)
         {
            return;
         }

         // WaitOne(0) tests the event without blocking, so the reset and the log entry happen only
         // when the count first crosses the mark.
         if (_usedBytes > (int) PsdkCustomization.OutputBufferHighWatermark && _notFullState.WaitOne(0))
         {
            if (Logger != null && Logger.IsDebugEnabled)
            {
               Logger.Debug("Set High watermark");
            }

            _notFullState.Reset();
         }
      }

      public void Write(byte[] bytes, int offset, int len)
      {
         if (_disposed)
         {
            return;
         }

         // Slows writers after the high watermark is crossed, but only for up to the configured
         // interval; after that the write goes ahead anyway.
         if (_useWaterMarks && _waitInterval > 0)
         {
            _notFullState.WaitOne(_waitInterval);
         }

         lock (_lockObject)
         {
            if (_disposed)
            {
               return;
            }

            // With >=, a tail that fills exactly is queued at once, so the tail is never left
            // full. For example, with a block size of 256, a tail holding 200 bytes and len 100,
            // 56 bytes are copied, one block is queued and 44 bytes go into a new tail.
            while (_lastBlockUsed + len >= _blockSize)
            {
               int writeCount = _blockSize - _lastBlockUsed;

               Array.Copy(bytes, offset, _lastBlock, _lastBlockUsed, writeCount);

               _blockQueue.Enqueue(_lastBlock);
               _lastBlock = new byte[_blockSize];

               _lastBlockUsed = 0;
               len -= writeCount;
               offset += writeCount;
               _usedBytes += writeCount;
            }

            if (len > 0)
            {
               Array.Copy(bytes, offset, _lastBlock, _lastBlockUsed, len);
               _usedBytes += len;
               _lastBlockUsed += len;
            }

            CheckHighWaterMark();

            Monitor.PulseAll(_lockObject);
         }
      }

      /// <summary>
      /// These bytes will be processed on the next call Read()
      /// </summary>
      /// <param name="bytes"></param>
      /// <param name="offset"></param>
      /// <param name="len"></param>
      public void WriteBack(byte[] bytes, int offset, int len)
      {
         if (_disposed)
         {
            return;
         }

         // The first wait happens outside the lock so a blocked caller does not hold it. The loop
         // under the lock then checks again, because another WriteBack may have taken the slot in
         // between.
         _writeBackUnlock.WaitOne();
         lock (_lockObject)
         {
            while (!_writeBackUnlock.WaitOne(0))
            {
               Monitor.Wait(_lockObject);
            }

            // Claims the single write-back slot until Read or RearrangeQueue empties it.
            _writeBackUnlock.Reset();

            // The bytes are copied, so the caller is free to reuse its buffer.
            _firstBlock = new byte[len];
            _firstBlockUsed = len;
            // The count rises again because Read already subtracted the whole block these bytes
            // came from.
            _usedBytes += len;
            Array.Copy(bytes, offset, _firstBlock, 0, len);

            if (Logger != null && Logger.IsDebugEnabled)
            {
               Logger.Debug(string.Format("Write back [{0}] bytes", len));
            }

            Monitor.PulseAll(_lockObject);
         }
      }

      private void CheckLowWaterMark()
      {
         if (_useWaterMarks == false)
         {
            return;
         }

         // The mirror of CheckHighWaterMark: it sets the event once, when the count first falls
         // below the low mark.
         if (_usedBytes < (int) PsdkCustomization.OutputBufferLowWatermark && _notFullState.WaitOne(0) == false)
         {
            if (Logger != null && Logger.IsDebugEnabled)
            {
               Logger.Debug(String.Format("Set Low watermark"));
            }

            _notFullState.Set();
         }
      }

      public byte[] Read()
      {
         // The count is checked before locking. Read returns null when nothing is queued or after
         // Dispose.
         if (_disposed || _usedBytes == 0)
         {
            return null;
         }

         lock (_lockObject)
         {
            if (_firstBlockUsed > 0)
            {
               byte[] data = _firstBlock;
               _firstBlock = null;
               _usedBytes -= _firstBlockUsed;
               _firstBlockUsed = 0;
               _writeBackUnlock.Set();

               CheckLowWaterMark();

               Monitor.PulseAll(_lockObject);
               return data;
            }

            if (_blockQueue.Count > 0)
            {
               // The queued block array itself is returned, and the queue keeps no reference to
               // it.
               byte[] data = (byte[]) _blockQueue.Dequeue();
               _usedBytes -= data.Length;

               CheckLowWaterMark();

               Monitor.PulseAll(_lockObject);
               return data;
            }

            // The tail is copied out rather than returned, so it can keep taking new writes.
            byte[] lastBlockData = new byte[_lastBlockUsed];
            Array.Copy(_lastBlock, 0, lastBlockData, 0, _lastBlockUsed);
            _usedBytes -= _lastBlockUsed;
            _lastBlockUsed = 0;

            CheckLowWaterMark();

            Monitor.PulseAll(_lockObject);
            return lastBlockData;
         }
      }

      /// <summary>
      /// Drops references to buffered data. Once _disposed is set, Write, WriteBack and Read return
      /// early.
      /// </summary>
      public void Dispose()
      {
         if (_disposed)
         {
            return;
         }

         lock (_lockObject)
         {
            if (_disposed)
            {
               return;
            }

            _firstBlock = null;
            while (_blockQueue.Count > 0)
            {
               _blockQueue.Dequeue();
            }

            _lastBlock = null;

            _disposed = true;
         }
      }
   }
}
