/*
 * Tracks elapsed time since a start point and exposes it both as a TimeSpan and as a whole
 * percentage of MaxTime, raising PropertyChanged when either value changes. Start and
 * Start(elapsed) record the start instant under a lock and set a System.Threading.Timer to fire at
 * once and then every 500 ms. Each tick recomputes both values from DateTime.Now. Stop clears the
 * start instant and zeroes both values, and Release stops the alarm and disposes the timer.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    public class Alarm : INotifyPropertyChanged
    {
        /// <summary>
        /// The tick period is 500 ms. The reset value is a zero period, which Timer.Change treats
        /// as no repeat, and due is a zero delay before the first callback.
        /// </summary>
        private static readonly TimeSpan frequency = new TimeSpan(0, 0, 0, 0, 500);
        private static readonly TimeSpan reset = new TimeSpan(0);
        private static readonly TimeSpan due = new TimeSpan(0);
        private Timer alarmTimer;
        private DateTime? startDate;
        private object lockStartDate = new object();
        private ILogger _logger;

        public Alarm(ILogger logger)
        {
            _logger = logger;
            // The callback-only Timer constructor leaves the timer idle until Start calls Change.
            alarmTimer = new Timer(AlarmTimer_Tick);
        }
        public int Threshold { get; set; }

        public TimeSpan MaxTime { get; set; }

        private int currentValue;
        /// <summary>
        /// Percent of MaxTime reached, truncated toward zero and not capped: with a MaxTime of 60
        /// s, 15 s gives 25 and 90 s gives 150.
        /// </summary>
        public int CurrentValue
        {
            get { return currentValue; }
            private set
            {
                if (value != currentValue)
                {
                    currentValue = value;
                    OnPropertyChanged("CurrentValue");
                }
            }
        }

        private TimeSpan currentTime;
        public TimeSpan CurrentTime
        {
            get { return currentTime; }
            private set
            {
                if (value != currentTime)
                {
                    currentTime = value;
                    OnPropertyChanged("CurrentTime");
                }
            }
        }

        public TimeSpan Duration { get; set; }

        #region INotifyPropertyChanged Members

        public virtual event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion

        #region Alarm Methods

        /// <summary>
        /// Start timer from current time
        /// </summary>
        public void Start()
        {
            lock (lockStartDate)
            {
                startDate = DateTime.Now;
            }
            alarmTimer.Change(due, frequency);
        }
        /// <summary>
        /// Start timer from time elapsed
        /// </summary>
        public void Start(TimeSpan elapsed)
        {
            lock (lockStartDate)
            {
                // Backdating the start makes the first tick report the given time already elapsed;
                // for example, passing 30 s shows a CurrentTime of 30 s right away.
                startDate = DateTime.Now - elapsed;
            }
            alarmTimer.Change(due, frequency);
        }
        /// <summary>
        /// Stop &amp; reset timer to 0
        /// </summary>
        public void Stop()
        {
            lock (lockStartDate)
            {
                startDate = null;
            }
            // The zero due time still queues one callback, which finds startDate null and changes
            // nothing. The zero period stops further ticks.
            alarmTimer.Change(due, reset);
            CurrentValue = 0;
            CurrentTime = new TimeSpan();
        }
        /// <summary>
        /// Release timer
        /// </summary>
        public void Release()
        {
            // Setting the timer to null after disposal turns a second Release into a no-op.
            if (alarmTimer != null)
            {
                this.Stop();

                alarmTimer.Dispose();
                alarmTimer = null;
            }
        }
        #endregion

        /// <summary>
        /// Runs on a thread-pool thread, so PropertyChanged raised from here comes off the UI
        /// thread. The lock keeps the read and reset of startDate consistent with Start and Stop.
        /// </summary>
        private void AlarmTimer_Tick(object state)
        {
            lock (lockStartDate)
            {
                if (startDate != null)
                {
                    try
                    {
                        if (startDate != null)
                        {
                            TimeSpan elapsed = DateTime.Now - startDate.Value;
                            // A negative span means the system clock moved back past the start, so
                            // the alarm restarts from now instead of showing negative time.
                            if (elapsed.TotalSeconds < 0)
                            {
                                startDate = DateTime.Now;
                                CurrentTime = TimeSpan.Zero;
                            }
                            else
                            {
                                CurrentTime = elapsed;
                            }

                            CurrentValue = (int)((CurrentTime.TotalSeconds / MaxTime.TotalSeconds) * 100);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors are logged through a child logger resolved from the container,
                        // not through the injected logger.
                        var logChannel = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("AlarmTimer");
                        logChannel.ErrorFormat("AlarmTimer_Tick Exception {0}", ex.Message);
                    }
                }
            }
        }
    }
}
