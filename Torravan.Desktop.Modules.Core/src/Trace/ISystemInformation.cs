namespace Torravan.Desktop.Modules.Core.Trace
{
    /// <summary>
    /// Logs memory and process figures on a timer (see SystemInformation).
    /// </summary>
    public interface ISystemInformation
    {
        void Start();

        void Stop();

        void ResfreshIntervalCapture();

        string MemoryInformation(string title);
    }
}
