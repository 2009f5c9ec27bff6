/*
 * Tracks per-thread liveness for hang detection: each worker thread registers itself, then reports
 * heartbeats and marks itself suspended or active, and other code reads back copies of the
 * recorded info for one process. Every per-thread call acts on the calling thread, so Register
 * must run on the thread being monitored. The static facade forwards each call to a replaceable
 * IThreadMonitoring, by default ThreadMonitoringImpl. That implementation keeps all data in one
 * MonitoringStatisticsState snapshot keyed by managed thread id: Register, Unregister and Cleanup
 * build a changed copy under a lock and publish it, while Heartbeat, suspend, resume and reads use
 * the current snapshot without locking. When profiling is enabled, the same values are mirrored
 * into four Windows performance counters per thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Security.Permissions;
using Torravan.Configuration;

namespace Torravan.Diagnostics
{
	public static class ThreadMonitoring
	{
		/// <summary>
		/// Values are written as the Thread State counter's raw value: Suspended is 0 and Active is
		/// 1.
		/// </summary>
		public enum State
		{
			Suspended,
			Active
		}

		/// <summary>
		/// Category and counter names shared by CreateCategory, which defines them, and
		/// CreateCounter, which opens per-thread instances of them.
		/// </summary>
		public const string CategoryName = "Torravan PSDK .NET Threads";
		public const string HeartbeatCounterName = "Thread Heartbeat";
		public const string StateCounterName = "Thread State";
		public const string ProcessIdCounterName = "ProcessId";
		public const string OsThreadIdCounterName = "OsThreadId";

		/// <summary>
		/// Five parallel maps keyed by managed thread id: live info plus one performance counter
		/// per counter name. Writers never change a published instance; they copy it, change the
		/// copy and swap it in.
		/// </summary>
		private class MonitoringStatisticsState
		{
			private readonly Dictionary<int, ThreadLiveInfo> aThreads = new Dictionary<int, ThreadLiveInfo>();
			private readonly Dictionary<int, PerformanceCounter> pcHeartbeat = new Dictionary<int, PerformanceCounter>();
			private readonly Dictionary<int, PerformanceCounter> pcState = new Dictionary<int, PerformanceCounter>();
			private readonly Dictionary<int, PerformanceCounter> pcProcessId = new Dictionary<int, PerformanceCounter>();
			private readonly Dictionary<int, PerformanceCounter> pcOsThread = new Dictionary<int, PerformanceCounter>();

			/// <summary>
			/// Copies each dictionary so the new snapshot can change without affecting readers of
			/// the old one; the ThreadLiveInfo and PerformanceCounter objects themselves are
			/// shared, so in-place updates from Heartbeat or SuspendMonitoring show up in every
			/// snapshot that holds them.
			/// </summary>
			public MonitoringStatisticsState(MonitoringStatisticsState state)
			{
				aThreads = new Dictionary<int, ThreadLiveInfo>(state.aThreads);
				pcHeartbeat = new Dictionary<int, PerformanceCounter>(state.pcHeartbeat);
				pcState = new Dictionary<int, PerformanceCounter>(state.pcState);
				pcProcessId = new Dictionary<int, PerformanceCounter>(state.pcProcessId);
				pcOsThread = new Dictionary<int, PerformanceCounter>(state.pcOsThread);
			}

			public MonitoringStatisticsState()
			{
			}

			public Dictionary<int, ThreadLiveInfo> AThreads
			{
				get { return aThreads; }
			}

			public Dictionary<int, PerformanceCounter> PcHeartbeat
			{
				get { return pcHeartbeat; }
			}

			public Dictionary<int, PerformanceCounter> PcState
			{
				get { return pcState; }
			}

			public Dictionary<int, PerformanceCounter> PcProcessId
			{
				get { return pcProcessId; }
			}

			public Dictionary<int, PerformanceCounter> PcOsThread
			{
				get { return pcOsThread; }
			}
		}

		internal class ThreadMonitoringImpl : IThreadMonitoring
		{
			/// <summary>
			/// Volatile so lock-free readers see the latest fully built snapshot published by a
			/// writer.
			/// </summary>
			private volatile MonitoringStatisticsState state = new MonitoringStatisticsState();
			/// <summary>
			/// Serializes Register, Unregister and Cleanup so two concurrent copy-and-swap updates
			/// cannot overwrite each other's changes.
			/// </summary>
			private readonly object writeSync = new object();

			public ThreadMonitoringImpl()
			{
			}

			/// <summary>
			/// Does nothing unless profiling is enabled; otherwise hooks domain unload, process
			/// exit and unhandled-exception events so counter instances are removed before the
			/// domain or process goes away. Runs from the static constructor and again on every
			/// SetThreadMonitoring.
			/// </summary>
			public void Initialize()
			{
				if (PsdkCustomization.ProfilingEnabled)
				{
					PerformanceCounterPermission perfCounterPermission = new PerformanceCounterPermission(PermissionState.Unrestricted);
					perfCounterPermission.Assert();
					AppDomain.CurrentDomain.DomainUnload += ExitOrUnload;
					AppDomain.CurrentDomain.ProcessExit += ExitOrUnload;
					AppDomain.CurrentDomain.UnhandledException += ExceptionEventHandler;
				}
			}

			/// <summary>
			/// A non-terminating unhandled exception leaves the counters in place; only a
			/// terminating one triggers Cleanup.
			/// </summary>
			private void ExceptionEventHandler(object sender, UnhandledExceptionEventArgs e)
			{
				if (e.IsTerminating)
				{
					Cleanup();
				}
			}

			private void ExitOrUnload(object sender, EventArgs e)
			{
				Cleanup();
			}

			/// <summary>
			/// Captures the caller's process id, managed thread id and a weak reference to the
			/// current thread. A second call from the same thread overwrites that thread's entries
			/// in every map.
			/// </summary>
			public void Register(int threadClass, string threadLogicId)
			{
				ThreadLiveInfo threadLiveInfo = new ThreadLiveInfo
				                                	{
				                                		ThreadClass = threadClass,
				                                		LogicId = threadLogicId,
				                                		ProcessId = Process.GetCurrentProcess().Id,
				                                		OsThreadId = Thread.CurrentThread.ManagedThreadId,
				                                		HeartBeatCounter = (int) DateTime.Now.Ticks, // Start points are different for each thread instance
				                                		State = State.Active,
				                                		ThreadReference = new WeakReference(Thread.CurrentThread),
				                                	};

				lock (writeSync)
				{
					MonitoringStatisticsState newState = new MonitoringStatisticsState(state);

					// Add performance counters if they are enabled
					if (PsdkCustomization.ProfilingEnabled)
					{
						// CreateCounter can throw; the exception then leaves the lock before
						// newState is published, so the shared state stays as it was.
						newState.PcProcessId[threadLiveInfo.OsThreadId] = CreateCounter(ProcessIdCounterName);
						newState.PcProcessId[threadLiveInfo.OsThreadId].RawValue = Process.GetCurrentProcess().Id;

						newState.PcOsThread[threadLiveInfo.OsThreadId] = CreateCounter(OsThreadIdCounterName);
						newState.PcOsThread[threadLiveInfo.OsThreadId].RawValue = Thread.CurrentThread.ManagedThreadId;

						newState.PcHeartbeat[threadLiveInfo.OsThreadId] = CreateCounter(HeartbeatCounterName);
						// The heartbeat counter starts from the same truncated tick value as the
						// live info, so both count up from one base.
						newState.PcHeartbeat[threadLiveInfo.OsThreadId].RawValue = threadLiveInfo.HeartBeatCounter;

						newState.PcState[threadLiveInfo.OsThreadId] = CreateCounter(StateCounterName);
						newState.PcState[threadLiveInfo.OsThreadId].RawValue = (int) State.Active;
					}

					// Add thread live info data
					newState.AThreads[threadLiveInfo.OsThreadId] = threadLiveInfo;

					// Replace state atomically
					state = newState;
				}
			}

			/// <summary>
			/// Removes only the calling thread's entries; a thread that never registered, or was
			/// already removed, finds nothing and just republishes an unchanged copy.
			/// </summary>
			public void Unregister()
			{
				lock (writeSync)
				{
					MonitoringStatisticsState newState = new MonitoringStatisticsState(state);
					int osThreadId = Thread.CurrentThread.ManagedThreadId;

					// Remove performance counters
					if (newState.PcProcessId.ContainsKey(osThreadId))
					{
						// Register adds all four counters in one locked step and Cleanup clears
						// all four together, so a key in PcProcessId means the other three maps
						// hold it too. Each instance is removed from the category before its
						// counter is disposed.
						newState.PcProcessId[osThreadId].RemoveInstance();
						newState.PcOsThread[osThreadId].RemoveInstance();
						newState.PcHeartbeat[osThreadId].RemoveInstance();
						newState.PcState[osThreadId].RemoveInstance();
						newState.PcProcessId[osThreadId].Dispose();
						newState.PcOsThread[osThreadId].Dispose();
						newState.PcHeartbeat[osThreadId].Dispose();
						newState.PcState[osThreadId].Dispose();
						newState.PcProcessId.Remove(osThreadId);
						newState.PcOsThread.Remove(osThreadId);
						newState.PcHeartbeat.Remove(osThreadId);
						newState.PcState.Remove(osThreadId);
					}

					// Remove thread live info data
					if (newState.AThreads.ContainsKey(osThreadId))
					{
						newState.AThreads.Remove(osThreadId);
					}

					// Replace state atomically
					state = newState;
				}
			}

			/// <summary>
			/// Lock-free: works on the snapshot current at entry and only for a thread present in
			/// it; unregistered threads return without effect. After Cleanup the counter maps are
			/// empty, so only the live info is advanced.
			/// </summary>
			public void Heartbeat()
			{
				MonitoringStatisticsState curState = state;

				// Update performance counter if they are enabled
				if (PsdkCustomization.ProfilingEnabled)
				{
					PerformanceCounter pcHeartbeat;
					if (curState.PcHeartbeat.TryGetValue(Thread.CurrentThread.ManagedThreadId, out pcHeartbeat))
					{
						pcHeartbeat.RawValue += 1;
					}
				}

				// Update live info
				ThreadLiveInfo threadLiveInfo;
				if (curState.AThreads.TryGetValue(Thread.CurrentThread.ManagedThreadId, out threadLiveInfo))
				{
					threadLiveInfo.HeartBeatCounter += 1;
				}
			}

			/// <summary>
			/// Marks the calling thread suspended in both the counter and its live info;
			/// ResumeMonitoring sets it back to Active the same way. Unregistered threads are
			/// ignored.
			/// </summary>
			public void SuspendMonitoring()
			{
				MonitoringStatisticsState curState = state;

				// Update performance counter if they are enabled
				if (PsdkCustomization.ProfilingEnabled)
				{
					PerformanceCounter pcState;
					if (curState.PcState.TryGetValue(Thread.CurrentThread.ManagedThreadId, out pcState))
					{
						pcState.RawValue = (int) State.Suspended;
					}
				}

				// Update live info
				ThreadLiveInfo threadLiveInfo;
				if (curState.AThreads.TryGetValue(Thread.CurrentThread.ManagedThreadId, out threadLiveInfo))
				{
					threadLiveInfo.State = State.Suspended;
				}
			}

			public void ResumeMonitoring()
			{
				MonitoringStatisticsState curState = state;

				// Update performance counter if they are enabled
				if (PsdkCustomization.ProfilingEnabled)
				{
					PerformanceCounter pcState;
					if (curState.PcState.TryGetValue(Thread.CurrentThread.ManagedThreadId, out pcState))
					{
						pcState.RawValue = (int) State.Active;
					}
				}

				// Update live info
				ThreadLiveInfo threadLiveInfo;
				if (curState.AThreads.TryGetValue(Thread.CurrentThread.ManagedThreadId, out threadLiveInfo))
				{
					threadLiveInfo.State = State.Active;
				}
			}

			/// <summary>
			/// Builds a new T for every entry whose ProcessId matches, copied field by field, so
			/// callers can change the results freely; the WeakReference to the thread is still
			/// shared. An unknown process id gives an empty list.
			/// </summary>
			public List<T> GetThreadsLiveInfo<T>(int processId) where T : ThreadLiveInfo, new()
			{
				MonitoringStatisticsState curState = state;
				List<T> results = new List<T>();
				foreach (KeyValuePair<int, ThreadLiveInfo> threadLiveInfoPair in curState.AThreads)
				{
					ThreadLiveInfo liveInfo = threadLiveInfoPair.Value;
					if (liveInfo.ProcessId == processId)
					{
						T commonLiveInfo = new T
						                   	{
						                   		ProcessId = liveInfo.ProcessId,
						                   		OsThreadId = liveInfo.OsThreadId,
						                   		LogicId = liveInfo.LogicId,
						                   		ThreadClass = liveInfo.ThreadClass,
						                   		State = liveInfo.State,
						                   		HeartBeatCounter = liveInfo.HeartBeatCounter,
						                   		ThreadReference = liveInfo.ThreadReference,
						                   	};
						results.Add(commonLiveInfo);
					}
				}
				return results;
			}

			/// <summary>
			/// Removes every counter instance from the category and empties the four counter maps
			/// but keeps AThreads, so live info stays readable through GetThreadsLiveInfo after an
			/// exit or unload event.
			/// </summary>
			private void Cleanup()
			{
				// Remove performance counters
				lock (writeSync)
				{
					MonitoringStatisticsState newState = new MonitoringStatisticsState(state);

					foreach (KeyValuePair<int, PerformanceCounter> pair in newState.PcOsThread)
					{
						pair.Value.RemoveInstance();
					}
					foreach (KeyValuePair<int, PerformanceCounter> pair in newState.PcProcessId)
					{
						pair.Value.RemoveInstance();
					}
					foreach (KeyValuePair<int, PerformanceCounter> pair in newState.PcHeartbeat)
					{
						pair.Value.RemoveInstance();
					}
					foreach (KeyValuePair<int, PerformanceCounter> pair in newState.PcState)
					{
						pair.Value.RemoveInstance();
					}
					newState.PcOsThread.Clear();
					newState.PcProcessId.Clear();
					newState.PcHeartbeat.Clear();
					newState.PcState.Clear();

					// Replace state atomically
					state = newState;
				}
			}

			/// <summary>
			/// Creates the multi-instance category with four NumberOfItems32 counters only when it
			/// is missing; an existing category is left as it is, whatever counters it holds.
			/// </summary>
			private static void CreateCategory()
			{
				if (!PsdkCustomization.ProfilingEnabled)
				{
					return;
				}

				if (!PerformanceCounterCategory.Exists(CategoryName))
				{
					CounterCreationDataCollection counterCollection = new CounterCreationDataCollection();

					CounterCreationData heartBeatCounter = new CounterCreationData(HeartbeatCounterName, "Heartbeat of the thread used for LCA hangup detection functionality", PerformanceCounterType.NumberOfItems32);
					CounterCreationData stateCounter = new CounterCreationData(StateCounterName, "State of the thread used for LCA hangup detection functionality", PerformanceCounterType.NumberOfItems32);
					CounterCreationData processIdCounter = new CounterCreationData(ProcessIdCounterName, "Process Id of the thread used for LCA hangup detection functionality", PerformanceCounterType.NumberOfItems32);
					CounterCreationData osThreadIdCounter = new CounterCreationData(OsThreadIdCounterName, "OS thread Id of the thread used for LCA hangup detection functionality", PerformanceCounterType.NumberOfItems32);

					counterCollection.Add(heartBeatCounter);
					counterCollection.Add(stateCounter);
					counterCollection.Add(processIdCounter);
					counterCollection.Add(osThreadIdCounter);

					PerformanceCounterCategory.Create(
							CategoryName,
							"Category for all thread related Torravan PSDK .NET performance and monitoring counters",
							PerformanceCounterCategoryType.MultiInstance,
							counterCollection);
				}
			}

			/// <summary>
			/// Returns a writable counter whose instance name combines the app domain, process and
			/// thread, so each registered thread gets its own instance in the shared category.
			/// Returns null when profiling is off.
			/// </summary>
			private PerformanceCounter CreateCounter(string name)
			{
				if (!PsdkCustomization.ProfilingEnabled)
				{
					return null;
				}

				CreateCategory();

				PerformanceCounter counter = new PerformanceCounter();

				try
				{
					counter.ReadOnly = false;
					counter.CategoryName = CategoryName;
					counter.CounterName = name;
					counter.InstanceLifetime = PerformanceCounterInstanceLifetime.Process; // To work fine in ASP.NET and other similar environments
					Process process = Process.GetCurrentProcess();
					string friendlyName = AppDomain.CurrentDomain.FriendlyName.Replace('#', '_');
					friendlyName = friendlyName.Replace('(', '[');
					friendlyName = friendlyName.Replace(')', ']');
					friendlyName = friendlyName.Replace('\\', '_');
					friendlyName = friendlyName.Replace('/', '_');
					// Caps the domain part at 80 characters: a 100-character name keeps its last
					// 77 and gains a leading "...", giving 80. The instance name then reads like
					// App.exe[4321]_7, with '#', '\' and '/' already turned into '_' and
					// parentheses into square brackets.
					friendlyName = friendlyName.Length <= 80 ? friendlyName : "..." + friendlyName.Substring(friendlyName.Length - 77);
					counter.InstanceName = friendlyName + "[" + process.Id + "]_" + Thread.CurrentThread.ManagedThreadId;
				}
				catch (Exception)
				{
					counter.Dispose(); // Counters must be disposed deterministically by disposing or called by a try/finally block to ensure native resources are freed.
					counter = null;
					throw;
				}

				return counter;
			}
		}

		/// <summary>
		/// Current implementation behind the static API; set by the static constructor and replaced
		/// only through SetThreadMonitoring.
		/// </summary>
		private static IThreadMonitoring monitoring;

		static ThreadMonitoring()
		{
			monitoring = new ThreadMonitoringImpl();
			monitoring.Initialize();
		}

		/// <summary>
		/// Swaps in a new implementation under a type-wide lock, initializes it and returns the old
		/// one. Data held by the old implementation is not carried over, so threads registered
		/// before the swap are unknown to the new one.
		/// </summary>
		public static IThreadMonitoring SetThreadMonitoring(IThreadMonitoring newMonitoring)
		{
			lock (typeof(ThreadMonitoring))
			{
				IThreadMonitoring oldMonitoring = monitoring;
				monitoring = newMonitoring;
				monitoring.Initialize();
				return oldMonitoring;
			}
		}

		/// <summary>
		/// Each static method forwards to whichever implementation is current at the moment of the
		/// call.
		/// </summary>
		public static void Register(int threadClass, string threadLogicId)
		{
			monitoring.Register(threadClass, threadLogicId);
		}

		public static void Unregister()
		{
			monitoring.Unregister();
		}

		public static void Heartbeat()
		{
			monitoring.Heartbeat();
		}

		public static void SuspendMonitoring()
		{
			monitoring.SuspendMonitoring();
		}

		public static void ResumeMonitoring()
		{
			monitoring.ResumeMonitoring();
		}

		public static List<T> GetThreadsLiveInfo<T>(int processId) where T : ThreadLiveInfo, new()
		{
			return monitoring.GetThreadsLiveInfo<T>(processId);
		}
	}
}
