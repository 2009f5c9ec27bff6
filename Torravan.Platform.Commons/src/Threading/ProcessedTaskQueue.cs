/*
 * Holds pending tasks in arrival order and hands them to worker threads so that no two tasks with
 * the same key run at once. Push adds a task and counts it under its key; GetTask takes the oldest
 * task whose key is not busy and marks that key busy; ProcessTask runs the task and frees the key.
 * All shared state is guarded by _syncObject, which is also what idle workers wait on.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Torravan.Configuration;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Commons.Threading
{
	#region class ProcessedTaskQueue

	internal class ProcessedTaskQueue
	{
		private readonly object _syncObject = new object();
		private readonly HashSet<object> _busyTargets = new HashSet<object>();
		private readonly GenericLinkedList<ProcessedTask> _processedTasks = new GenericLinkedList<ProcessedTask>();
		private readonly Dictionary<object, int> _targetReferences = new Dictionary<object, int>();

		#region State properties
		
		/// <summary>
		/// True when no key with pending tasks is free, including when nothing is pending: with A
		/// busy and counts {A:1} it is true, and adding a free B with {B:1} makes it false.
		/// </summary>
		private bool IsBusy
		{
			get
			{
				lock (_syncObject)
				{
					foreach(var tr in _targetReferences)
					{
						if (!_busyTargets.Contains(tr.Key) && tr.Value > 0) return false;
					}

					return true;
				}
			}
		}

		#endregion


		internal void Push(object sync, ProcessedTask.IExecutableTask task, ILogger defLogger)
		{
			if (sync == null) sync = task.GetType();
			ProcessedTask pt;
			lock (_syncObject)
			{
				pt = new ProcessedTask
				     	{
				     		SyncObject = sync,
				     		Task = task,
				     		Logger = (sync is AbstractLogEnabled) ? (sync as AbstractLogEnabled).Logger : defLogger,
				     	}.LogInvocation(_processedTasks.Count);
	
				_processedTasks.Add(pt);

				if (!_targetReferences.ContainsKey(sync))
					_targetReferences.Add(sync, 0);
				_targetReferences[sync]++;

				Monitor.PulseAll(_syncObject);
			}
		}

		private ProcessedTask GetTask()
		{
			object t;
			int counter;
	
			try
			{
				lock (_syncObject)
				{
					// Waits at most once; a wake-up that still finds nothing runnable returns
					// null, and the worker loop calls again.
					if (IsBusy) Monitor.Wait(_syncObject);
	
					if (IsBusy)
					{
						return null;
					}

					// Oldest-first scan: with A busy and pending [A2, B1], A2 is skipped and B1 is
					// taken, so tasks of one key keep their order.
					foreach (var task in _processedTasks)
					{
						t = task.SyncObject;
						if (!_busyTargets.Contains(t)) 
						{
							_processedTasks.Remove(task);
							counter = --_targetReferences[t];
							if (counter == 0)
								_targetReferences.Remove(t);
							_busyTargets.Add(t);
							return task;
						}
					}
				}
			}
			catch (Exception)
			{
				return null;
			}
			return null;
		}

		internal bool ProcessTask()
		{
			ProcessedTask pt = GetTask();
			if (pt == null) return false;
			
			pt.Execute(_processedTasks.Count);

			lock (_syncObject)
			{
				_busyTargets.Remove(pt.SyncObject);
			}

			return true;
		}
		
		internal void ResetWait()
		{
			lock (_syncObject)
			{
	            Monitor.PulseAll(_syncObject);
			}
		}

		internal bool IsEmpty()
		{
			return _processedTasks.Count == 0;
		}
	}
	#endregion
}
