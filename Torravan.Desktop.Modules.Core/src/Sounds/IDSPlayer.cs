/*
 * Plays one file to an output option with open, play, pause, stop and close calls, a settable
 * position, and events for opened, ended and failed media; Open reports success as a bool.
 */
using System;

namespace Torravan.Desktop.Modules.Core.Sounds
{
    public interface IDSPlayer
    {
        string FileToPlay { get; set; }
        string OutputOption { get; set; }
        bool IsStopped { get; }
        TimeSpan Position { get; set; }

        event EventHandler MediaOpened;
        event EventHandler MediaEnded;
        event EventHandler MediaFailed;

        bool Open();
        void Play();
        void Pause();
        void Stop();
        void Close();
    }
}
