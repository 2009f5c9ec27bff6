/*
 * A playable sound with file, output option, priority and duration, backed by an IDSPlayer, with
 * playing and paused flags and a stop callback that receives the song.
 */
using System;
using Torravan.Desktop.Modules.Core.Sounds;

namespace Torravan.Desktop.Modules.Core.Sounds
{
    public interface ISong
    {
        string SongFile { get; set; }
        string OutputOption { get; set; }
        IDSPlayer DSPlayer { get; }
        bool DSPlayerFailed { get; set; }
        int Priority { get; set; }
        int Duration { get; set; }
        Action<ISong> StopCallback { get; set; }
        bool IsPlaying { get; }
        bool IsPaused { get; }

        void Play();
        void Stop();
        void Pause();
        void Resume();

        string ToString();
    }
}
