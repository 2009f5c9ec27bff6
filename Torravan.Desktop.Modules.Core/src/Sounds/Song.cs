/*
 * Plays one sound file through a player taken from a jukebox resolved out of the Unity container,
 * and either cuts it off or loops it to fill a time limit in milliseconds. Play, Stop, Pause,
 * Resume and the timer callback re-dispatch themselves onto the WPF application dispatcher when
 * called from another thread. Play, Pause and Resume wait for that call to finish, while Stop and
 * the timer callback only queue it. Play hooks the player's events and runs the opened handler
 * directly, which starts playback, arms a one-shot timer and resets the elapsed-time clock; Pause
 * and Resume keep that clock and the timer in step. Stop and Dispose both go through Clear, which
 * unhooks and stops the player and drops the timer, and Stop then runs the stop callback.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Security.Permissions;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Core.Sounds
{
  #region Song

  class Song : ISong, INotifyPropertyChanged, IDisposable
  {
    readonly ILogger log;

    public string songFile;

    public string outputOption;

    IDSPlayer dsPlayer;

    int priority;

    int duration;

    bool isPlaying;

    bool isPaused;

    Action<ISong> stopCallback;

    /// <summary>
    /// One-shot timer, armed only when Duration is positive; its period is always Timeout.Infinite.
    /// </summary>
    Timer timer;

    /// <summary>
    /// Start of the span currently being measured; finished spans are added into accumulatedTime.
    /// </summary>
    DateTime startPlayingDate;

    TimeSpan accumulatedTime = TimeSpan.Zero;

    IUnityContainer container;

    public Song(IUnityContainer container, ILogger log)
    {
      this.container = container;
      this.log = log.CreateChildLogger("Song");
      this.log.Debug("Song()");
    }

    public string SongFile
    {
      get
      {
        return songFile;
      }
      set
      {
        if (songFile != value)
        {
          songFile = value;
          OnPropertyChanged("SongFile");
        }
      }
    }

    public string OutputOption
    {
      get
      {
        return outputOption;
      }
      set
      {
        if (outputOption != value)
        {
          outputOption = value;
          OnPropertyChanged("OutputOption");
        }
      }
    }

    public IDSPlayer DSPlayer
    {
      get
      {
        return dsPlayer;
      }
    }

    public bool DSPlayerFailed { get; set; }

    public int Priority
    {
      get
      {
        return priority;
      }
      set
      {
        if (priority != value)
        {
          priority = value;
          OnPropertyChanged("Priority");
        }
      }
    }

    /// <summary>
    /// -1 loops the media with no limit, a positive value limits playback to that many
    /// milliseconds, and 0 or any other negative value plays the media once with no timer.
    /// </summary>
    public int Duration
    {
      get
      {
        return duration;
      }
      set
      {
        if (duration != value)
        {
          duration = value;
          OnPropertyChanged("Duration");
        }
      }
    }

    public bool IsPlaying
    {
      get
      {
        return isPlaying;
      }
      private set
      {
        if (isPlaying != value)
        {
          isPlaying = value;
          OnPropertyChanged("IsPlaying");
        }
      }
    }

    public bool IsPaused
    {
      get
      {
        return isPaused;
      }
      private set
      {
        if (isPaused != value)
        {
          isPaused = value;
          OnPropertyChanged("IsPaused");
        }
      }
    }

    public Action<ISong> StopCallback
    {
      get
      {
        return stopCallback;
      }
      set
      {
        if (stopCallback != value)
        {
          stopCallback = value;
          OnPropertyChanged("StopCallback");
        }
      }
    }

    public void Play()
    {
      Log("Play()");
      // Without a current Application, the method runs on the calling thread.
      if (Application.Current != null && Application.Current.Dispatcher!=null && !Application.Current.Dispatcher.CheckAccess())
      {
        Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new Action(Play));
        return;
      }

      // Playing again while already playing releases the previous player and timer first.
      if (IsPlaying)
      {
        Clear();
      }
      var jukebox = container.Resolve<IJukebox>();
      // If no player is returned, nothing else happens: IsPlaying stays false and the stop
      // callback is not invoked.
      dsPlayer = jukebox.GetFreeDsPlayer(SongFile, OutputOption);
      if (dsPlayer != null)
      {
        dsPlayer.MediaOpened += dsPlayer_MediaOpened;
        dsPlayer.MediaEnded += dsPlayer_MediaEnded;
        dsPlayer.MediaFailed += dsPlayer_MediaFailed;
        // The opened handler is called directly rather than waiting for the event. It also stays
        // subscribed, so a later MediaOpened event would restart the timer and the clock.
        dsPlayer_MediaOpened(dsPlayer, null);
      }
    }

    public void Stop()
    {
      Log("Stop()");
      if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
      {
        // BeginInvoke only queues the stop, so this returns before Clear and the callback have
        // run.
        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(Stop));
        return;
      }
      Clear();
      // The callback runs after Clear, so it sees IsPlaying false and DSPlayer null.
      if (stopCallback != null)
      {
        stopCallback.Invoke(this);
      }
    }

    public void Pause()
    {
      Log("Pause()");
      if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
      {
        Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new Action(Pause));
        return;
      }
      // IsPlaying stays true while paused; Pause does nothing unless playing.
      if (IsPlaying)
      {
        dsPlayer.Pause();
        IsPaused = true;
        if (timer != null)
        {
          // The timer is suspended rather than disposed, so Resume can re-arm it.
          timer.Change((int)Timeout.Infinite, (int)Timeout.Infinite);
        }
        //Accumulate played time before pause
        var now = DateTime.Now;
        // Example: paused 3 s after starting, so accumulatedTime becomes 3000 ms.
        accumulatedTime += now - startPlayingDate;
        startPlayingDate = now;
      }
    }

    public void Resume()
    {
      Log("Resume()");
      if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
      {
        Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new Action(Resume));
        return;
      }
      if (IsPaused)
      {
        dsPlayer.Play();
        IsPaused = false;
        //Replay for residual time
        if (timer != null)
        {
          // Example: Duration 10000 with 3000 ms accumulated fires the timer 7000 ms after
          // resuming. Math.Max turns an already exceeded limit into an immediate fire.
          timer.Change(Math.Max(0, Duration - (int)accumulatedTime.TotalMilliseconds), (int)Timeout.Infinite);
        }
        //Ready to restart measuring time
        startPlayingDate = DateTime.Now;
      }
    }

    public override string ToString()
    {
      return SongFile;
    }

    void Clear()
    {
      Log("Clear()");
      // Calling Clear again does no extra work, because the player and timer fields are nulled.
      IsPlaying = false;
      IsPaused = false;
      if (dsPlayer != null)
      {
        // Handlers are removed before the player is stopped, so this instance no longer reacts to
        // that player.
        dsPlayer.MediaOpened -= dsPlayer_MediaOpened;
        dsPlayer.MediaEnded -= dsPlayer_MediaEnded;
        dsPlayer.MediaFailed -= dsPlayer_MediaFailed;
        dsPlayer.Stop();
        dsPlayer = null;
      }
      if (timer != null)
      {
        timer.Dispose();
        timer = null;
      }
    }

    void dsPlayer_MediaOpened(object sender, EventArgs e)
    {
      Log("dsPlayer_MediaOpened()");
      if (dsPlayer != null)
      {
        dsPlayer.Play();
        if (timer != null)
        {
          timer.Dispose();
        }
        if (Duration > 0)
        {
          // A System.Threading timer fires on a thread-pool thread, which is why TimerElapse
          // dispatches to the UI thread.
          timer = new Timer(TimerElapse);
          timer.Change(Duration, (int)Timeout.Infinite);
        }
        accumulatedTime = TimeSpan.Zero;
        startPlayingDate = DateTime.Now;
        IsPlaying = true;
      }
      else
      {
        log.Warn("dsPlayer is null");
      }
    }

    void TimerElapse(object state)
    {
      Log("TimerElapse()");
      if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
      {
        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new TimerCallback(TimerElapse), state);
        return;
      }
      //We do not continue as we only want to play the message for a max of Duration time
      Stop();
    }

    void dsPlayer_MediaEnded(object sender, EventArgs e)
    {
      var now = DateTime.Now;
      accumulatedTime += now - startPlayingDate;
      startPlayingDate = now;

      // Example: Duration 5000 with 2000 ms media loops when the media ends at 2000 and 4000 ms;
      // the timer stops it at 5000 ms, before the third end at 6000 ms would.
      if ((Duration == -1) || (Duration > 0 && accumulatedTime.TotalMilliseconds < Duration))
      {
        //This will play the song again
        dsPlayer.Position = TimeSpan.Zero;
        Log(string.Format("dsPlayer_MediaEnded() but we continue (accumulatedTime: {0} < Duration: {1})", accumulatedTime.TotalMilliseconds, Duration));
      }
      else
      {
        Stop();
        Log(string.Format("dsPlayer_MediaEnded() so we stop (accumulatedTime: {0}, Duration: {1})", accumulatedTime.TotalMilliseconds, Duration));
      }
    }

    void dsPlayer_MediaFailed(object sender, EventArgs e)
    {
      // A failure is handled like a normal stop, so the stop callback still runs.
      Stop();
    }

    void Log(string text)
    {
      // The text comes first and the song file second, e.g. "Play() [file]".
      log.Debug(string.Format("{1} [{0}]", ToString(), text));
    }

    #region INotifyPropertyChanged members

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(string propertyName)
    {
      // Copying the delegate keeps an unsubscribe between the null check and the call from causing
      // a null call.
      var pc = PropertyChanged;
      if (pc != null)
      {
        pc(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #endregion INotifyPropertyChanged members

    #region IDisposable members

    /// <summary>
    /// Unlike Stop, Dispose does not invoke the stop callback.
    /// </summary>
    public void Dispose()
    {
      Log("Dispose()");
      Clear();
    }

    #endregion IDisposable members
  }

  #endregion Song
}
