/*
 * Controls an inactivity timer with start, restart and stop, plus suspend and resume calls.
 */
namespace Torravan.Desktop.Modules.Core.InactivityTimeout
{
    public interface IInactivityTimer
    {
        void Start();
        void Restart();
        void Stop();
        void SuspendInactivity();
        void ResumeInactivity();
    }
}
