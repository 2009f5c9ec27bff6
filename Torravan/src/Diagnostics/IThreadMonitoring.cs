using System.Collections.Generic;

namespace Torravan.Diagnostics
{
	/// <summary>
	/// Hook behind the static ThreadMonitoring calls; ThreadMonitoring.SetThreadMonitoring swaps it.
	/// </summary>
	public interface IThreadMonitoring
	{
		void Initialize();

		void Register(int threadClass, string threadLogicId);

		void Unregister();

		void Heartbeat();

		void SuspendMonitoring();

		void ResumeMonitoring();

		List<T> GetThreadsLiveInfo<T>(int processId) where T : ThreadLiveInfo, new();
	}
}
