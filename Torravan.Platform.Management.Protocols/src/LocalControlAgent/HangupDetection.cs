/*
 * Sends periodic UDP heartbeat messages that describe the monitored threads of this process. The
 * static facade keeps one shared implementation: the first Initialize installs it as the
 * thread-monitoring wrapper, and later calls reconfigure or stop it. The implementation forwards
 * every monitoring call to the common monitor and also tracks threads in a map keyed by managed
 * thread id, guarded by a lock on that map. On each timer tick it merges the common monitor's live
 * info into the map, ages out unregistered threads, packs 80-byte records into messages of up to
 * 64 and sends at most 10 of them, then schedules the next tick.
 */
using System;
using Torravan.Diagnostics;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Logging;
using System.Text;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using Torravan.Platform.Commons.Connection.Timer;

namespace Torravan.Platform.Management.Protocols.LocalControlAgent
{
    /// <summary>
    /// Static entry point over a single shared implementation instance, so repeated Initialize
    /// calls reconfigure the same timer and thread map.
    /// </summary>
    static class HangupDetection
    {
        static readonly HangupDetectionImpl hd = new HangupDetectionImpl();
                
        public static void Initialize(int appPID, int heartbeatPeriod, EndPoint remoteEP, ILogger logger)
        {
            hd.EnableLogging(logger);

            if (!hd.IsInitialized)
            {
                // The implementation is passed to SetThreadMonitoring, and the returned monitor
                // becomes the delegate that every IThreadMonitoring call is forwarded to.
                IThreadMonitoring common = ThreadMonitoring.SetThreadMonitoring(hd);
                hd.Initialize(appPID, heartbeatPeriod, remoteEP, common);
            }
            else
            {
                hd.Update(heartbeatPeriod, remoteEP);
            }
        }

        public static void Stop()
        {
            if (hd.IsInitialized)
            {
                // A zero period with a null endpoint makes Update cancel the timer without
                // scheduling a new one; the initialized flag stays set.
                hd.Update(0, null);
            }
        }

        public static bool IsInitialized
        {
            get
            {
                return hd.IsInitialized;
            }
        }
    }

    /// <summary>
    /// Per-thread record, serialized by GetBuffer as an 80-byte fixed layout: four 32-bit ints,
    /// then up to 64 bytes of logic id.
    /// </summary>
    class LCAThreadLiveInfo : ThreadLiveInfo
    {
        /// <summary>
        /// Deleted thread:
        /// -1 Thread is alive and is not deleted
        /// 3- Thread is deleted, entry will be removed in 4-th heartbeat
        /// 2- Thread is deleted, entry will be removed in 3-th heartbeat
        /// 1- Thread is deleted, entry will be removed in 2-th heartbeat
        /// 0- Thread is deleted, entry will be removed in 1-th heartbeat
        /// </summary>
        public int DeletedCounter { get; set; }

        public const int BinaryLen = 80;

        /// <summary>
        /// Alive threads report their State; deleted ones report the remaining counter in bits 4
        /// and up plus 2, so a counter of 3 gives (3 &lt;&lt; 4) + 2 = 50.
        /// </summary>
        private int Flags
        {
            get
            {
                if (DeletedCounter == -1)
                {
                    return (int)State;
                }
                else
                {
                    return (DeletedCounter << 4) + 2;
                }
            }
        }

        public byte[] GetBuffer()
        {
            byte[] buf = new byte[BinaryLen];
            AddInt(buf, 00, OsThreadId);
            AddInt(buf, 04, ThreadClass);
            AddInt(buf, 08, HeartBeatCounter);
            AddInt(buf, 12, Flags);
            // The logic id is encoded with the default encoding and truncated to 64 bytes; shorter
            // names leave the rest of the record zero-filled.
            byte[] logicName = System.Text.Encoding.Default.GetBytes(LogicId);
            Buffer.BlockCopy(logicName, 0, buf, 16, Math.Min(logicName.Length, 64));
            return buf;
        }

        /// <summary>
        /// Writes x in the host's byte order and returns the position just past the four bytes. On
        /// a little-endian host, 0x01020304 is stored as 04 03 02 01.
        /// </summary>
        private int AddInt(byte[] buf, int pos, int x)
        {
            if (BitConverter.IsLittleEndian)
            {
                buf[pos++] = (byte)(x);
                buf[pos++] = (byte)(x >> 0x08);
                buf[pos++] = (byte)(x >> 0x10);
                buf[pos++] = (byte)(x >> 0x18);
            }
            else
            {
                buf[pos++] = (byte)(x >> 0x18);
                buf[pos++] = (byte)(x >> 0x10);
                buf[pos++] = (byte)(x >> 0x08);
                buf[pos++] = (byte)(x);
            }
            return pos;
        }
    }
    
    /// <summary>
    /// Wraps the common thread monitor: each IThreadMonitoring call is passed through, and this
    /// class keeps its own map of threads to report over UDP.
    /// </summary>
    class HangupDetectionImpl : AbstractLogEnabled, IThreadMonitoring
    {
        /// <summary>
        /// Message type and attribute ids used by CreateMessage to build each heartbeat message.
        /// </summary>
        public const int HeartBeat_Message_v1 = 0;
        public const int Attr_HtBt_AppPID = 0;
        public const int Attr_HtBt_AppDBID = 1;
        public const int Attr_HtBt_SessionDBID = 2;
        public const int Attr_HtBt_ThreadInfosNum = 3;
        public const int Attr_HtBt_ThreadInfos = 4;
        public const int StateDeletedCounter = 3;
        /// <summary>
        /// At most this many 80-byte thread records go into one message, so 5120 bytes of thread
        /// data per message.
        /// </summary>
        public const int ThreadPerHeartbeatMessage = 64;

        bool _initialized = false;
        public bool IsInitialized
        {
            get
            {
                return _initialized;
            }
        }

        IThreadMonitoring _commonMonitoring;

        readonly Dictionary<int, LCAThreadLiveInfo> _threadMap = new Dictionary<int, LCAThreadLiveInfo>();
        readonly IScheduler _scheduler = TimerFactory.Scheduler;
        ITimerActionTicket _timer;
        /// <summary>
        /// Overwritten by the appPID given to Initialize and used only in log output; CreateMessage
        /// reads the current process id itself.
        /// </summary>
        int _procId = Process.GetCurrentProcess().Id;
        int _heartbeatPeriod = 3;
        UDPSocketWritePoint _udpSck;

        protected override void OnEnableLogging(ILogger logger)
        {
            base.OnEnableLogging(logger);
            // The scheduler gets its own child logger, but only if it supports logging.
            AbstractLogEnabled als = _scheduler as AbstractLogEnabled;
            if (als != null)
            {
                als.EnableLogging(logger.CreateChildLogger("IScheduler"));
            }
        }

        public void Initialize(int appPID, int heartbeatPeriod, EndPoint remoteEP, IThreadMonitoring common)
        {
            _initialized = true;
            _commonMonitoring = common;
            _procId = appPID;
            _heartbeatPeriod = heartbeatPeriod;
            _udpSck = new UDPSocketWritePoint(remoteEP);
            Logger.Info("Heartbeat functionality is enabled");
            Logger.DebugFormat("Heartbeat period is {0} sec. Process Id is {1}.", heartbeatPeriod, _procId);
            Start();
        }

        /// <summary>
        /// Cancels any pending tick first, so at most one chain of heartbeat ticks runs after
        /// reconfiguration.
        /// </summary>
        public void Update(int heartbeatPeriod, EndPoint remoteEP)
        {
            if (_timer != null)
            {
                _timer.Cancel();
                _timer = null;
            }
            _heartbeatPeriod = heartbeatPeriod;
            // A new socket is created only when heartbeats stay enabled; otherwise the period is
            // left at its new value and nothing is rescheduled.
            if (remoteEP != null && heartbeatPeriod > 0)
            {
                Logger.Info("Heartbeat functionality is reconfigured");
                Logger.DebugFormat("Heartbeat period is {0} sec. Process Id is {1}.", heartbeatPeriod, _procId);
                _udpSck = new UDPSocketWritePoint(remoteEP);
                Start();
            }
            else
            {
                Logger.Info("Heartbeat functionality is stopped");
            }
        }

        /// <summary>
        /// Ticks three times per heartbeat period, using integer seconds, with a floor of one
        /// second. A period of 10 gives 10 / 3 = 3, so 3000 ms; a period of 3 or less gives 1000
        /// ms.
        /// </summary>
        int TimerPeriod
        {
            get
            {
                return 1000 * ((_heartbeatPeriod > 3) ? _heartbeatPeriod / 3 : 1);
            }
        }

        void Start()
        {
            if (_heartbeatPeriod == 0)
            {
                Logger.Info("Heartbeat functionality is stopped");
                return;
            }
            int delay = TimerPeriod;
            // Only the first tick is scheduled here; every later one is scheduled by
            // SendHeartbeats itself.
            _timer = _scheduler.Schedule(delay, 0, new SendHeartbeatAction(this));
        }

        public void Initialize()
        {

        }


        /// <summary>
        /// Registers the calling thread with both monitors. The map key is the managed thread id,
        /// so registering twice from one thread replaces the earlier entry.
        /// </summary>
        public void Register(int threadClass, string threadLogicId)
        {
            _commonMonitoring.Register(threadClass, threadLogicId);
            LCAThreadLiveInfo ti = new LCAThreadLiveInfo();
            ti.ProcessId = Process.GetCurrentProcess().Id;
            ti.OsThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            ti.LogicId = threadLogicId;
            ti.ThreadClass = threadClass;
            ti.State = Torravan.Diagnostics.ThreadMonitoring.State.Active;
            ti.DeletedCounter = -1;
            lock (_threadMap)
            {
                _threadMap[System.Threading.Thread.CurrentThread.ManagedThreadId] = ti;
            }
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("New thread is registered:");
                Logger.DebugFormat("LogicId:{0}, OS Thread Id:{1}, Thread class:{2}, State:{3}",
                          ti.LogicId, ti.OsThreadId, ti.ThreadClass, ti.State);
            }
        }

        public void Unregister()
        {
            _commonMonitoring.Unregister();
            int k = System.Threading.Thread.CurrentThread.ManagedThreadId;
            lock (_threadMap)
            {
                // Only a live entry is marked, so a second Unregister does not restart the
                // countdown of a thread already being deleted.
                if (_threadMap.ContainsKey(k) && _threadMap[k].DeletedCounter == -1)
                {
                    Logger.DebugFormat("thread with Id {0} is marked as deleted", k);
                    _threadMap[k].DeletedCounter = StateDeletedCounter;
                }
            }
        }

        public void Heartbeat()
        {
            _commonMonitoring.Heartbeat();
        }

        public void SuspendMonitoring()
        {
            _commonMonitoring.SuspendMonitoring();
            if (Logger.IsDebugEnabled)
                Logger.DebugFormat("Thread with Id {0} is suspended",
                    System.Threading.Thread.CurrentThread.ManagedThreadId);
        }

        public void ResumeMonitoring()
        {
            _commonMonitoring.ResumeMonitoring();
            if (Logger.IsDebugEnabled)
                Logger.DebugFormat("Thread with Id {0} is resumed",
                    System.Threading.Thread.CurrentThread.ManagedThreadId);
        }

        /// <summary>
        /// Returns what the common monitor reports; this class's own map is not consulted.
        /// </summary>
        public List<T> GetThreadsLiveInfo<T>(int processId) where T : ThreadLiveInfo, new()
        {
            return _commonMonitoring.GetThreadsLiveInfo<T>(processId);
        }

        /// <summary>
        /// Must be called with the _threadMap lock held. Every thread the common monitor still
        /// reports is reset to alive (-1), which cancels a pending deletion.
        /// </summary>
        private void CollectThreadLiveInfo()
        {
            int procId = Process.GetCurrentProcess().Id;
            List<LCAThreadLiveInfo> list = GetThreadsLiveInfo<LCAThreadLiveInfo>(procId);
            foreach (LCAThreadLiveInfo ti in list)
            {
                int i = ti.OsThreadId;
                if (!_threadMap.ContainsKey(i))
                {
                    _threadMap[i] = new LCAThreadLiveInfo();
                    _threadMap[i].ProcessId = ti.ProcessId;
                    _threadMap[i].OsThreadId = ti.OsThreadId;
                    _threadMap[i].LogicId = ti.LogicId;
                    _threadMap[i].ThreadClass = ti.ThreadClass;
                }
                _threadMap[i].HeartBeatCounter = ti.HeartBeatCounter;
                _threadMap[i].State = ti.State;
                _threadMap[i].DeletedCounter = -1;
            }
        }

        /// <summary>
        /// Must be called with the _threadMap lock held. After Unregister sets 3, the next ticks
        /// report 2, 1 and 0, and the fourth tick removes the entry.
        /// </summary>
        private void ProcessDeleted()
        {
            List<int> removedThreads =  new List<int>();

            //  mark deleted thread to be removed later
            foreach (KeyValuePair<int, LCAThreadLiveInfo> keyValuePair in _threadMap)
            {
                if (keyValuePair.Value.DeletedCounter == 0)
                {
                    removedThreads.Add(keyValuePair.Key);
                }
                else if (keyValuePair.Value.DeletedCounter > 0)
                {
                    keyValuePair.Value.DeletedCounter--;
                }
            }

            // Removal happens in a second loop because a Dictionary cannot be modified while it is
            // being enumerated.
            foreach(int threadId in removedThreads) 
            {
                _threadMap.Remove(threadId);
                Logger.DebugFormat("Thread with Id {0} is deleted", threadId);
            }
        }

        class SendHeartbeatAction : ITimerAction
        {
            HangupDetectionImpl outer;

            public SendHeartbeatAction(HangupDetectionImpl outer)
            {
                this.outer = outer;
            }

            public void OnTimer()
            {
                outer.SendHeartbeats();
            }
        };

        #region Managing thread
        /// <summary>
        /// Called by the timer on each tick. It builds all messages under the lock, but the UDP
        /// sends happen after the lock is released.
        /// </summary>
        internal void SendHeartbeats()
        {
            //  step1. collect available information about thread
            //         "thread is deleted" flag is identified too
            int offset = 0;
            byte[] binaryBuffer = new byte[ThreadPerHeartbeatMessage * LCAThreadLiveInfo.BinaryLen];
            List<PackedMessage> _list = new List<PackedMessage>();
            lock (_threadMap)
            {
                CollectThreadLiveInfo();
                ProcessDeleted();

                //  step2. serialize thread live info in binary manner to allow quick serialization
                foreach (KeyValuePair<int, LCAThreadLiveInfo> keyValuePair in _threadMap)
                {
                    LCAThreadLiveInfo tli = keyValuePair.Value;
                    byte[] buffer = tli.GetBuffer();
                    Buffer.BlockCopy(buffer, 0, binaryBuffer, offset * LCAThreadLiveInfo.BinaryLen, LCAThreadLiveInfo.BinaryLen);
                    offset++;
                    // A full batch of 64 becomes a message and the shared buffer is refilled from
                    // the start. For example, 130 threads give messages of 64, 64 and 2 records.
                    if (offset >= ThreadPerHeartbeatMessage)
                    {
                        _list.Add(CreateMessage(binaryBuffer, offset, LCAThreadLiveInfo.BinaryLen));
                        offset = 0;
                    }
                }
            }
            // Flushes the last partial batch. With no threads at all, the list stays empty and
            // nothing is sent, but the next tick is still scheduled.
            if (offset > 0)
            {
                _list.Add(CreateMessage(binaryBuffer, offset, LCAThreadLiveInfo.BinaryLen));
            }

            //  step3. send messages using UDP protocol, only first 10 messages is enough for heartbeat and heartbeat timer can be rescheduled
            offset = Math.Min(10, _list.Count);
            try
            {
                for(int i = 0; i < offset; i++) 
                {
                    _list[i].WriteTo(_udpSck);
                }
                Logger.DebugFormat("{0} UDP messages has been sent", offset);
            }
            finally
            {
                // The next cycle is scheduled after the sends, even when a send throws.
                _timer = _scheduler.Schedule(TimerPeriod, 0, new SendHeartbeatAction(this));
            }
        }

        /// <summary>
        /// Builds one heartbeat message holding msg_cnt records of msg_size bytes each, taken from
        /// the start of buf. The two database-id attributes are always sent as 0.
        /// </summary>
        private PackedMessage CreateMessage(byte[] buf, int msg_cnt, int msg_size)
        {
            PackedMessage msg = new PackedMessage(HeartBeat_Message_v1, System.Text.Encoding.Default);
            try
            {
                msg.AddIntAttrib(Attr_HtBt_AppPID, Process.GetCurrentProcess().Id);
                msg.AddIntAttrib(Attr_HtBt_AppDBID, 0);
                msg.AddIntAttrib(Attr_HtBt_SessionDBID, 0);
                msg.AddIntAttrib(Attr_HtBt_ThreadInfosNum, msg_cnt);
                msg.AddBinaryAttrib(Attr_HtBt_ThreadInfos, buf, 0, msg_cnt * msg_size);
            } 
            catch( Exception )
            {
                // Disposes the partly built message so it is not leaked, then rethrows to the
                // caller.
                msg.Dispose();
                throw;
            }
            return msg;
        }

        /// <summary>
        /// Write point that sends each written buffer as a single UDP datagram to the fixed remote
        /// endpoint.
        /// </summary>
        class UDPSocketWritePoint : IWritePoint
        {
            Socket sck;
            EndPoint remoteEP;

            public UDPSocketWritePoint(EndPoint remoteEP)
            {
                this.remoteEP = remoteEP;
                sck = new Socket(remoteEP.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
                if (sck == null)
                {
                    throw new ArgumentException("Can not create UDP socket for " + remoteEP.ToString());
                }
            }

            public void Write(byte[] bytes, int offset, int len)
            {
                // The offset argument is ignored: the datagram always starts at byte 4 of the
                // buffer and carries len - 4 bytes.
                sck.SendTo(bytes, 4, len - 4, SocketFlags.None, remoteEP);
            }

            public void Flush() { }

            public void Close()
            {
                sck.Close();
            }
        }
        #endregion
    }

}
