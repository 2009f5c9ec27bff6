/*
 * Times named code sections. Each name keeps one Stopwatch in a shared static sorted list guarded
 * by a lock, and the start and elapsed times are written to the caller's logger at debug level.
 * startProfile must run before StopProfile for the same name, otherwise "not found" is logged.
 * Setting Disabled to true turns both methods into no-ops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView
{
  public static class WBProfiler
  {
    private static SortedList<string, Stopwatch> profiles = new SortedList<string, Stopwatch>();
    private static object locker = new object();

    public static bool Disabled = false;

    public static void startProfile(string name, ILogger log)
    {
      if (Disabled) return;

      lock (locker)
      {
        log.DebugFormat("[Profiler({0})] is started", name);
        // Starting a name again reuses its Stopwatch, and Reset zeroes the earlier time first.
        if (!profiles.Keys.Contains(name))
        {
          profiles.Add(name, new Stopwatch());
        }
        else
        {
          profiles[name].Reset();
        }
        profiles[name].Start();
      }

    }
    public static void StopProfile(string name, ILogger log)
    {
      // StopProfile does nothing unless debug logging is on, although startProfile always starts
      // the timer.
      if(log.IsDebugEnabled)
      {
        if (Disabled) return;
        lock (locker)
        {
          if (!profiles.Keys.Contains(name))
          {
            log.DebugFormat("[Profiler({0})] is not found", name);
          }
          else
          {
            profiles[name].Stop();
            TimeSpan ts = profiles[name].Elapsed;

            // {1,10:F3} right-aligns the value in ten characters with three decimals, so 12.3456
            // prints as "    12.346".
            log.DebugFormat("[Profiler({0})] is completed at {1,10:F3} ms ", name, ts.TotalMilliseconds);
          }
        }
      }
    }
  }
}
