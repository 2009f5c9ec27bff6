/*
 * A first-in, first-out queue that stamps each item with its UTC arrival time and keeps memory
 * bounded by spilling overflow to disk. Items sit in three tiers in age order. getBuffer holds the
 * oldest items, and Dequeue and Peek read from it. spooledFiles lists serialized chunks in the
 * middle, and putBuffer collects the newest items. Enqueue fills getBuffer while nothing waits
 * behind it; otherwise it appends to putBuffer, and a full putBuffer that cannot move forward
 * triggers RemoveExpired and then a BinaryFormatter spill to a file. Reads refill getBuffer by
 * swapping in putBuffer or by loading the oldest file. The count field totals all tiers, and every
 * operation except Count, BufferSize and SyncRoot takes syncRoot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Logging.Internal
{
    /// <summary>
    /// The element type must be marked serializable, because whole buffers are written to disk with
    /// BinaryFormatter.
    /// </summary>
    internal class AgingQueue<T> : AbstractLogEnabled
    {
        /// <summary>
        /// Cached result of typeof(T).IsClass, so Enqueue drops null only for reference types;
        /// value types, including nullable ones, pass through unfiltered.
        /// </summary>
        readonly bool TParamIsClass;
        readonly object syncRoot = new object();

        readonly TimeSpan expire;
        readonly string spoolingFileName;

        readonly int bufferSize;

        /// <summary>
        /// A GUID per instance, used in every spool file name and in the Clear log, so queues
        /// sharing one spooling path write distinct files.
        /// </summary>
        readonly string queueName = Guid.NewGuid().ToString();

        /// <summary>
        /// Raised before each spool file name is built, so a queue's first spill gets suffix 1; the
        /// increment is unchecked and wraps past int.MaxValue.
        /// </summary>
        int spoolSequence = 0;

        /// <summary>
        /// Total items across getBuffer, spool files and putBuffer. Moving items between tiers
        /// leaves it unchanged, and only adds and removals adjust it. It is volatile so Count can
        /// read it without the lock.
        /// </summary>
        volatile int count = 0;

        /// <summary>
        /// Supplies both item timestamps and the expiry threshold, so the two always compare on the
        /// same UTC base.
        /// </summary>
        readonly IDTProvider dtprovider = new DTProvider();



        /// <summary>
        /// The head tier, with the oldest items first. Dequeue and Peek read its first node.
        /// </summary>
        LinkedList<KeyValuePair<T, DateTime>> getBuffer = new LinkedList<KeyValuePair<T, DateTime>>();
        /// <summary>
        /// The tail tier. New items land here once anything is queued ahead, and the whole list is
        /// spooled to a file when it reaches bufferSize.
        /// </summary>
        LinkedList<KeyValuePair<T, DateTime>> putBuffer = new LinkedList<KeyValuePair<T, DateTime>>();
        /// <summary>
        /// One record per spool file, oldest first. Each record keeps the file's item count and
        /// newest timestamp, so expiry can discard a whole file without reading it.
        /// </summary>
        LinkedList<SpoolFileInfo> spooledFiles = new LinkedList<SpoolFileInfo>();

        /// <summary>
        /// Refuses a null logger, because the queue logs through Logger on spooling, deletion and
        /// errors.
        /// </summary>
        protected override void OnEnableLogging(Commons.Logging.ILogger logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }
            base.OnEnableLogging(logger);
        }

        #region constructor
        /// <summary>
        /// Rejects settings below the minimums taken from OptionsDescriptions, and element types
        /// that BinaryFormatter cannot serialize. It then proves the spool location writable before
        /// storing anything.
        /// </summary>
        public AgingQueue(string spoolingFileName, int bufferSize, TimeSpan expire)
        {
            if (String.IsNullOrEmpty(spoolingFileName))
            {
                throw new ArgumentNullException("spoolingFileName");
            }
            if (expire < OptionsDescriptions.NetworkExpireMinimal.DefaultValue)
            {
                throw new LoggerException("expire can not be less than " + OptionsDescriptions.NetworkExpireMinimal.DefaultValue + " , actual: " + expire);
            }
            if (bufferSize < OptionsDescriptions.NetworkBufferMinimalCapacity.DefaultValue)
            {
                throw new LoggerException("bufferSize can not be less than " + OptionsDescriptions.NetworkBufferMinimalCapacity.DefaultValue + " items, actual: " + bufferSize);
            }
            if (!IsTypeArgumentSerializable())
            {
                throw new ArgumentException("generic param Type " + typeof(T) + " is not serializable");
            }

            TParamIsClass = typeof(T).IsClass;

            // Creates the directory if needed, then writes and deletes a file at the spool path
            // itself, so a bad path fails at construction rather than at the first spill.
            TestFileNameAndWriteability(spoolingFileName);

            this.spoolingFileName = spoolingFileName;
            this.expire = expire;
            this.bufferSize = bufferSize;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Exposes the internal lock object. Monitor locks are reentrant, so a caller holding it
        /// can still call the queue's own locked members.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                return syncRoot;
            }
        }

        public int BufferSize
        {
            get
            {
                return this.bufferSize;
            }
        }
        #endregion

        #region private utils
        /// <summary>
        /// Time source behind an interface; DTProvider returns DateTime.UtcNow.
        /// </summary>
        private interface IDTProvider
        {
            DateTime Now { get; }
        }

        private class DTProvider : IDTProvider
        {
            #region IDTProvider Members

            public DateTime Now
            {
                get { return DateTime.UtcNow; }
            }

            #endregion
        }


        /// <summary>
        /// True once buffer holds bufferSize items or more; with bufferSize 100, a list of 100
        /// counts as full.
        /// </summary>
        private bool BufferIsFull<T1>(ICollection<T1> buffer)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
            return buffer.Count >= bufferSize;
        }

        /// <summary>
        /// Exchanges the two list references, not their contents, so the buffers trade roles
        /// without copying nodes.
        /// </summary>
        private static void Swap<T1>(ref T1 lhs, ref T1 rhs)
        {
            T1 temp = lhs;
            lhs = rhs;
            rhs = temp;
        }

        private static bool IsTypeArgumentSerializable()
        {
            return typeof(T).IsSerializable;
        }

        /// <summary>
        /// Any failure, such as an invalid path or missing rights, comes back as LoggerException
        /// carrying the original exception.
        /// </summary>
        private static void TestFileNameAndWriteability(string filename)
        {
            try
            {
                var info = new FileInfo(filename);
                if (!info.Directory.Exists)
                {
                    info.Directory.Create();
                }

                using (var fs = info.Create())
                {
                    // One byte is enough to prove the write works; the file is deleted right
                    // after.
                    fs.WriteByte(2);
                    fs.Flush();
                }

                info.Delete();
            }
            catch (Exception exc)
            {
                throw new LoggerException("Error with filename " + filename, exc);
            }
        }

        private String GetActualFileName()
        {
            try
            {
                var info = new FileInfo(spoolingFileName);
                // The name combines the full spool path, this queue's GUID, a local time down to
                // microseconds and a per-queue sequence number, so two spills never share a file.
                var queueTime = DateTime.Now.ToString("yyyyMMdd_HHmmss_ffffff", System.Globalization.CultureInfo.InvariantCulture);
                // The first spill of a queue ends in _1.qsp, the second in _2.qsp, and so on.
                spoolSequence = unchecked(spoolSequence + 1);
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}.{2}_{3}.qsp",
                                     info.FullName,
                                     queueName,
                                     queueTime,
                                     spoolSequence
                    );
            }
            catch (Exception exc)
            {
                throw new LoggerException("Error with filename " + spoolingFileName, exc);
            }
        }

        /// <summary>
        /// Writes the whole buffer as one serialized LinkedList, appends its record to
        /// spooledFiles, then empties the buffer. An empty buffer writes nothing.
        /// </summary>
        private void SpoolBufferToFile(LinkedList<KeyValuePair<T, DateTime>> buffer)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
            if (buffer.Count == 0)
            {
                return;
            }

            var actualFileNanme = GetActualFileName();
            FileInfo fileInfo = null;
            var formatter = new BinaryFormatter();
            Logger.DebugFormat("Spooling to file {0}", actualFileNanme);
            try
            {
                fileInfo = new FileInfo(actualFileNanme);
                if (!fileInfo.Directory.Exists)
                {
                    fileInfo.Directory.Create();
                }

                using (var stream = fileInfo.Create())
                {
                    formatter.Serialize(stream, buffer);
                    stream.Flush();
                }
                // The last node is the newest item, so once its time has expired the entire file
                // has expired.
                spooledFiles.AddLast(new SpoolFileInfo(fileInfo, buffer.Count, buffer.Last.Value.Value));
                Logger.DebugFormat("{0} items spooled to file {1}, queue contains {2} items", buffer.Count, fileInfo.FullName, count);
                // Cleared only after the file and its record exist; if any step fails, the items
                // stay in memory.
                buffer.Clear();
            }
            catch (Exception exc)
            {
                // Removes a partly written file so no orphan is left behind, then reports the
                // failure as LoggerException.
                if (fileInfo != null && fileInfo.Exists)
                {
                    fileInfo.Delete();
                }
                throw new LoggerException("Error spooling to file " + actualFileNanme, exc);
            }

        }

        /// <summary>
        /// Appends the file's items to the end of buffer in their stored order. The file and its
        /// record are left in place; removing them is the caller's job.
        /// </summary>
        private void ReadIntoBufferFromSpool(FileInfo spoolFileInfo, LinkedList<KeyValuePair<T, DateTime>> buffer)
        {
            if (spoolFileInfo == null)
            {
                throw new ArgumentNullException("spoolFileInfo");
            }
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
            if (!spoolFileInfo.Exists)
            {
                throw new LoggerException("Error reading info from spoolfile : can not read from non-existing file " + spoolFileInfo.FullName);
            }

            var formatter = new BinaryFormatter();
            Logger.DebugFormat("Loading info from file {0}", spoolFileInfo.FullName);
            try
            {
                using (var stream = spoolFileInfo.OpenRead())
                {
                    var readed = (LinkedList<KeyValuePair<T, DateTime>>)formatter.Deserialize(stream);
                    foreach (var item in readed)
                    {
                        buffer.AddLast(item);
                    }
                    readed.Clear();
                }
            }
            catch (Exception exc)
            {
                throw new LoggerException("Error reading info from spoolfile " + spoolFileInfo.FullName, exc);
            }
        }

        /// <summary>
        /// Returns false and logs on I/O, security and access errors; any other exception
        /// propagates.
        /// </summary>
        private bool TryDeleteFile(FileInfo fileInfo)
        {
            if (fileInfo == null)
            {
                throw new ArgumentNullException("fileInfo");
            }
            try
            {
                Logger.DebugFormat("Deleting spool file {0}", fileInfo.FullName);
                fileInfo.Delete();
                return true;
            }
            catch (IOException e)
            {
                Logger.ErrorFormat("Error deleting spool file " + fileInfo.FullName + Environment.NewLine + e);
            }
            catch (System.Security.SecurityException e)
            {
                Logger.ErrorFormat("Error deleting spool file " + fileInfo.FullName + Environment.NewLine + e);
            }
            catch (UnauthorizedAccessException e)
            {
                Logger.ErrorFormat("Error deleting spool file " + fileInfo.FullName + Environment.NewLine + e);
            }
            return false;
        }

        private void SpoolIfNeeded(bool spoolingAfterRemoveExpired)
        {           
            // With nothing ahead of putBuffer, putBuffer simply becomes the head, and the empty
            // head list becomes the new putBuffer.
            if ((getBuffer.Count == 0) && (spooledFiles.Count == 0))
            {
                Swap(ref putBuffer, ref getBuffer);
                return;
            }

            if (spooledFiles.Count == 0)
            {
                // can append into getBuffer directly?
                var capacityForAmend = Math.Min(bufferSize - getBuffer.Count, putBuffer.Count);
                if (capacityForAmend > 0)
                {
                    // removing from putBuffer and inserting to getBuffer
                    MoveItemsBetweenBuffers(capacityForAmend);
                    return;
                }
            }

            // Below capacity, putBuffer keeps growing in memory.
            if (!BufferIsFull(putBuffer))
            {
                return;
            }

            if (spoolingAfterRemoveExpired)
            {
                // remove expired has been called, loop unnecessary, else - recursion loop with RemoveExpired for ever
                SpoolBufferToFile(putBuffer);
            }
            else
            {
                // Expiry can empty the head or swap putBuffer forward. The call with true then
                // re-checks and spools if still needed, recursing no deeper.
                RemoveExpired();
                SpoolIfNeeded(true);
            }
        }

        /// <summary>
        /// Moves transfer items from the front of putBuffer to the end of getBuffer. It first
        /// checks that putBuffer has them and getBuffer has room for them; count stays the same.
        /// </summary>
        private void MoveItemsBetweenBuffers(int transfer)
        {
            if (transfer <= 0)
            {
                throw new ArgumentException("'transfer' argument can not be <=0, actual value: " + transfer);
            }
            if (putBuffer.Count < transfer)
            {
                throw new InvalidOperationException(
                    string.Format(System.Globalization.CultureInfo.InvariantCulture
                    , "can not remove {0} items from  putBuffer: {1} items in putBuffer"
                    , transfer
                    , putBuffer.Count));
            }
            if (bufferSize - getBuffer.Count < transfer)
            {
                throw new InvalidOperationException(
                    string.Format(System.Globalization.CultureInfo.InvariantCulture
                    , "can not insert {0} items into  getBuffer: not more than {1} items can be added"
                    , transfer
                    , bufferSize - getBuffer.Count));
            }
            for (var i = 0; i < transfer; i++)
            {
                getBuffer.AddLast(putBuffer.First.Value);
                putBuffer.RemoveFirst();
            }
        }

        /// <summary>
        /// Makes sure the head holds the oldest live item before a read, drawing on putBuffer or
        /// the oldest spool file as needed.
        /// </summary>
        private void EnsureGetBuffer()
        {
            if (getBuffer.Count != 0)
            {
                return;
            }
            if (spooledFiles.Count == 0)
            {
                // With nothing spooled, putBuffer holds the next-oldest items and takes over as
                // the head.
                Swap(ref getBuffer, ref putBuffer);
                return;
            }
            // Expiry runs first, so spool files holding only expired items are dropped without
            // being read. If a file still has live items, RemoveExpired already loads it into
            // getBuffer.
            RemoveExpired();

            if (getBuffer.Count > 0)
            {
                return;
            }

            if (spooledFiles.Count == 0)
            { //nothing has been removed by remove expired? - there was no expired in spooled files or in getbuffer
                Swap(ref getBuffer, ref putBuffer); // actually also _getBuffer should be empty here, a just a formality
                return;
            }
            // Loads the oldest spool file as the new head, then drops its record and deletes the
            // file; count stays the same, because items only change tier.
            ReadIntoBufferFromSpool(spooledFiles.First.Value.File, getBuffer);
            Logger.DebugFormat("EnsureGetBuffer: queue contains {0} items", count);
            var fileInfo = spooledFiles.First.Value;
            spooledFiles.RemoveFirst();
            TryDeleteFile(fileInfo.File);
        }

        /// <summary>
        /// Pops from the front while an item is at or before the threshold, relying on times rising
        /// from front to back. Threshold 12:00 with items at 11:59, 12:00 and 12:01 removes two.
        /// </summary>
        private void RemoveExpiredFromGetBufferOnly(DateTime tresholdTime)
        {
            while (getBuffer.Count > 0 && getBuffer.First.Value.Value <= tresholdTime)
            {
                getBuffer.RemoveFirst();
                count--;
            }
        }

        /// <summary>
        /// Drops whole files whose newest item has expired, subtracting their stored counts without
        /// deserializing them. The first file that survives holds at least one live item, so it is
        /// loaded into getBuffer, deleted, and trimmed of its expired head. Its caller has just
        /// emptied getBuffer.
        /// </summary>
        private void ProcessExpiredOnSpooled(DateTime tresholdTime)
        {
            while (spooledFiles.Count > 0 && spooledFiles.First.Value.UtcLastItemTime <= tresholdTime)
            {
                // all expired, removing... but update count and remove files without un-spooling !
                TryDeleteFile(spooledFiles.First.Value.File);
                count -= spooledFiles.First.Value.Count;
                spooledFiles.RemoveFirst();
            }

            if (spooledFiles.Count == 0)
            {
                return;
            }



            //so - spooling.First has as least 1 element which is newer than tresholdTime - don't need to freak, apply old method
            var info = spooledFiles.First.Value;
            spooledFiles.RemoveFirst();
            ReadIntoBufferFromSpool(info.File, getBuffer);
            TryDeleteFile(info.File);
            RemoveExpiredFromGetBufferOnly(tresholdTime);
        }

        #endregion

        #region IQueue<T>

        /// <summary>
        /// Stamps the item with the current UTC time under the lock. A null reference of a class
        /// type is ignored without error.
        /// </summary>
        public void Enqueue(T item)
        {
            if (TParamIsClass && ReferenceEquals(item, null))
            {
                return;
            }
            lock (syncRoot)
            {
                EnqueueDatedItem(new KeyValuePair<T, DateTime>(item, dtprovider.Now));
            }
        }

        /// <summary>
        /// Keeps the timestamp it is given, which lets refills restore original times. An item goes
        /// straight to the head only when nothing is queued behind it and the head has room.
        /// Otherwise it goes to putBuffer, and SpoolIfNeeded rebalances.
        /// </summary>
        private void EnqueueDatedItem(KeyValuePair<T, DateTime> pair)
        {
            if ((putBuffer.Count == 0) && (spooledFiles.Count == 0) && getBuffer.Count < bufferSize)
            {
                getBuffer.AddLast(pair);
                count++;
                return;
            }

            putBuffer.AddLast(pair);
            count++;

            try
            {
                SpoolIfNeeded(false);
            }
            catch (LoggerException exc)
            {
                // A failed spill does not reach the caller. The last putBuffer node is removed,
                // count is reversed, and the error is logged.
                putBuffer.RemoveLast();
                count--;
                Logger.ErrorFormat("Error putting item [{0}, Time:{1}] into queue, item was not added: {2}", pair.Key, pair.Value, exc);
            }
        }

        /// <summary>
        /// Holds the lock across the loop, so no other thread can interleave items into the range;
        /// null references are skipped as in Enqueue.
        /// </summary>
        public void EnqueueRange(ICollection<T> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }
            lock (syncRoot)
            {
                foreach (var item in items)
                {
                    Enqueue(item);
                }
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when count is 0. Otherwise it refills the head if
        /// needed, then removes and returns the oldest item. A spool file read error surfaces as
        /// LoggerException.
        /// </summary>
        public T Dequeue()
        {
            lock (syncRoot)
            {
                if (count == 0)
                {
                    throw new InvalidOperationException("Can not perform Dequeue operation on empty queue");
                }
                EnsureGetBuffer();
                if (getBuffer.Count == 0)
                {
                    throw new InvalidOperationException("queue lengtn = " + count + " but getBuffer is empty after EnsureGetBuffer call");
                }
                var result = getBuffer.First.Value.Key;
                getBuffer.RemoveFirst();
                count--;
                return result;
            }
        }

        /// <summary>
        /// Nothing is removed, but EnsureGetBuffer may still move items between tiers, load and
        /// delete a spool file, or drop expired items.
        /// </summary>
        public T Peek()
        {
            lock (syncRoot)
            {
                if (count == 0)
                {
                    throw new InvalidOperationException("Can not perform Peek operation on empty queue");
                }
                EnsureGetBuffer();
                if (getBuffer.Count == 0)
                {
                    throw new InvalidOperationException("queue lengtn = " + count + " but getBuffer is empty after EnsureGetBuffer call");
                }
                return getBuffer.First.Value.Key;
            }
        }

        /// <summary>
        /// Turns InvalidOperationException from Peek, such as an empty queue, into false plus a
        /// logged error; result is then default(T).
        /// </summary>
        public bool TryPeek(out T result)
        {
            result = default(T);
            try
            {
                result = Peek();
                return true;
            }
            catch (InvalidOperationException exc)
            {
                Logger.ErrorFormat("Error in tryPeek: {0}", exc);
                return false;
            }
        }

        /// <summary>
        /// Same as TryPeek but for Dequeue, and it returns false without logging.
        /// </summary>
        public bool TryDequeue(out T result)
        {
            result = default(T);
            try
            {
                result = Dequeue();
                return true;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Swaps in fresh lists under the lock and deletes the old spool files after releasing it,
        /// so file I/O does not hold up other callers. When called from RefillFromDatedList, the
        /// outer lock is still held.
        /// </summary>
        public void Clear()
        {
            Logger.DebugFormat("Clearing queue {0} with {1} elements", queueName, count);
            List<SpoolFileInfo> removeSpooled;
            lock (syncRoot)
            {
                getBuffer = new LinkedList<KeyValuePair<T, DateTime>>();
                putBuffer = new LinkedList<KeyValuePair<T, DateTime>>();
                removeSpooled = spooledFiles.ToList();
                spooledFiles = new LinkedList<SpoolFileInfo>();
                count = 0;
            }

            foreach (var spooledFile in removeSpooled)
            {
                TryDeleteFile(spooledFile.File);
            }
        }

        /// <summary>
        /// The items alone, in the same order as ToDatedList.
        /// </summary>
        public List<T> ToList()
        {
            return ToDatedList()
                .Select(x => x.Key)
                .ToList();
        }

        /// <summary>
        /// A snapshot in age order: the head, then each spool file read from disk, then putBuffer.
        /// Files stay in place, and a read failure throws LoggerException.
        /// </summary>
        public List<KeyValuePair<T, DateTime>> ToDatedList()
        {
            lock (syncRoot)
            {
                var x = getBuffer.ToList();
                foreach (var spooledFile in spooledFiles)
                {
                    var buffer = new LinkedList<KeyValuePair<T, DateTime>>();
                    ReadIntoBufferFromSpool(spooledFile.File, buffer);
                    x.AddRange(buffer);
                }
                x.AddRange(putBuffer);
                return x;
            }
        }

        /// <summary>
        /// Drops items stamped at or before now minus expire. Age rises from the head through the
        /// files to putBuffer, so it stops at the first tier whose newest item is still live. With
        /// expire set to 10 minutes at 12:00, the threshold is 11:50; a head ending at 11:55 is
        /// only trimmed, and nothing behind it is touched.
        /// </summary>
        public void RemoveExpired()
        {
            var trs = dtprovider.Now - expire;

            lock (syncRoot)
            {
                if (getBuffer.Count > 0)
                {
                    var tail = getBuffer.Last.Value;
                    if (tail.Value > trs)
                    { // one item in getBuffer is not expired
                        RemoveExpiredFromGetBufferOnly(trs);
                        return; //behind this point getBuffer is empty or contains no expired element - so we can perform swap
                    }
                }
                //getBuffer contains all expired (or nothings at all) - its content is useless anyway
                count -= getBuffer.Count;
                getBuffer = new LinkedList<KeyValuePair<T, DateTime>>();

                if (spooledFiles.Count > 0)
                {
                    ProcessExpiredOnSpooled(trs);
                }
                // may putBuffer contain unspooled 
                if (getBuffer.Count > 0)
                {
                    // A loaded file still holds live items, and putBuffer is newer still, so
                    // nothing further can be expired.
                    return;
                }

                // No spool records remain at this point, so putBuffer becomes the head and is
                // checked the same way.
                Swap(ref getBuffer, ref putBuffer);
                if (getBuffer.Count > 0)
                {
                    var tail = getBuffer.Last.Value;
                    if (tail.Value > trs)
                    { // one item in getBuffer is not expired
                        RemoveExpiredFromGetBufferOnly(trs);
                        return;
                    }
                }
                // Every tier held only expired items, so the queue is empty and count resets to 0.
                getBuffer = new LinkedList<KeyValuePair<T, DateTime>>();
                count = 0;
            }
        }

        /// <summary>
        /// Reads the volatile field without the lock, so the value can already be stale when used.
        /// </summary>
        public int Count
        {
            get { return count; }
        }

        /// <summary>
        /// Checks ascending time order outside the lock, allowing equal times: 10:00, 10:00, 10:05
        /// passes, while 10:05, 10:00 throws. The order matters because expiry trims from the
        /// front. It then clears the queue and re-adds every pair with its original timestamp.
        /// </summary>
        internal void RefillFromDatedList(IList<KeyValuePair<T, DateTime>> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            for (var i = 0; i < source.Count - 1; i++)
            {
                var cur = source[i];
                DateTime curTime = cur.Value;
                var next = source[i + 1];
                if (curTime > next.Value)
                {
                    throw new ArgumentException("Error argument list: not sorted by Time in ascending order!!");
                }
            }

            lock (syncRoot)
            {
                Clear();
                FillFromSortedList(source);
            }
        }

        /// <summary>
        /// Goes through EnqueueDatedItem rather than Enqueue, so null keys are kept and any item
        /// whose spill fails is logged and dropped.
        /// </summary>
        private void FillFromSortedList(IList<KeyValuePair<T, DateTime>> source)
        {
            for (var i = 0; i < source.Count; i++)
            {
                EnqueueDatedItem(source[i]);
            }
        }

        #endregion
    }
}
