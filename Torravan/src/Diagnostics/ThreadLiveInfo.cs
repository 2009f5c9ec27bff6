using System;

namespace Torravan.Diagnostics
{
	/// <summary>
	/// Represents thread's live information. 
	/// </summary>
	public class ThreadLiveInfo
	{
		protected const int LogicIdLen = 64;

		string logicId;
        /// <summary>
        /// Weak, so keeping the record does not keep its thread object alive.
        /// </summary>
        internal WeakReference ThreadReference;

		/// <summary>
		/// Operating system ID of the thread.
		/// </summary>
		public int OsThreadId { get; set; }

		/// <summary>
		/// Process ID where the thread is currently executed.
		/// </summary>
		public int ProcessId { get; set; }

		/// <summary>
		/// HeartBeat counter - number of calls heartbeat method of the thread.
		/// </summary>
		public int HeartBeatCounter { get; set; }

		/// <summary>
		/// Current state of the thread.
		/// </summary>
		public ThreadMonitoring.State State { get; set; }

		/// <summary>
		/// The class of the thread, user defined integer value to classify threads.
		/// </summary>
		public int ThreadClass { get; set; }

		/// <summary>
		/// Any comment or logical id of the thread. The length of value couldn't be more than 64 characters.
		/// </summary>
		public String LogicId
		{
			get
			{
				return logicId;
			}
			set
			{
				// A null value throws NullReferenceException here. A length of exactly 64
				// characters is allowed, despite the wording of the message.
				if (value.Length > LogicIdLen)
				{
					throw new ArgumentException("LogicId length should less than " + LogicIdLen + " characters");
				}
				logicId = value;
			}
		}

		/// <summary>
		/// A null LogicId prints as an empty string.
		/// </summary>
		public override string ToString()
		{
			return (string.Format("LogicId:{0}, OS Thread Id:{1}, Thread class:{2}, State:{3}, Heartbeat:{4}",
				LogicId, OsThreadId, ThreadClass, State, HeartBeatCounter));
		}
		
	}
                 
}
