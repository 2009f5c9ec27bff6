/*
 * Draws an analog clock face by rotating the hour and minute hands from a stored time. The Hour
 * and Minute dependency properties feed ChangeTime, which rebuilds that time on the stored date
 * and redraws the hands. Their change callback covers binding and style updates, and their
 * property setters also raise PropertyChanged. TimerActived starts or stops a 500 ms
 * System.Timers.Timer whose Elapsed handler runs ShowTime on the dispatcher thread, because the
 * hands may only be changed there.
 */
using System;
using System.Windows.Controls;
using System.Timers;
using System.ComponentModel;
using System.Windows;

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// Interaction logic for Clock.xaml
    /// </summary>
    public partial class Clock : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// The time the hands show; it starts at DateTime.MinValue and is only changed by
        /// ChangeTime.
        /// </summary>
        private DateTime now = new DateTime();
        /// <summary>
        /// Wraps ShowTime so it can be passed to Dispatcher.Invoke.
        /// </summary>
        private delegate void MethodDelegate();
        private Timer _timer;

        public Clock()
        {
            InitializeComponent();
            _timer = new Timer();
            _timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
            _timer.Interval = 500;//500毫秒刷新时间
            _timer.Enabled = false;
            // Set through the setter, so the timer is explicitly stopped.
            TimerActived = false;
        }

        ~Clock()
        {
            _timer.Elapsed -= new ElapsedEventHandler(_timer_Elapsed);
        }

        void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed runs on a thread-pool thread; Invoke blocks that thread until ShowTime
            // finishes on the UI thread.
            Dispatcher.Invoke(new MethodDelegate(this.ShowTime));
        }

        private void ShowTime()
        {
            // 计算角度
            double minuteAngle = now.Minute / 60d * 360d;
            // The hour hand turns once per 12 hours and moves 30 degrees per hour in proportion to
            // the minutes, so 3:30 gives 90 + 15 = 105 degrees; 15:00 gives 450, which draws like
            // 90.
            double hourAngle = now.Hour / 12d * 360d + now.Minute / 60d * 30d;

            rotate_hours.Angle = hourAngle;
            rotate_minutes.Angle = minuteAngle;
        }

        public static DependencyProperty TimerActivedProperty = DependencyProperty.Register("TimerActived", typeof(bool), typeof(Clock), new PropertyMetadata(false));
        public bool TimerActived
        {
            get { return (bool)GetValue(TimerActivedProperty); }
            set
            {
                SetValue(TimerActivedProperty, value);
                if (value)
                {
                    _timer.Start();
                    // Draws the hands at once instead of after the first 500 ms tick.
                    ShowTime();
                }
                else
                {
                    _timer.Stop();
                }
            }
        }

        //以下代码声明依赖属性
        public static readonly DependencyProperty HourProperty =
            DependencyProperty.Register(
                name: "Hour",                       //属性名称
                propertyType: typeof(int),          //属性类型
                ownerType: typeof(Clock),          //声明该属性的类
                typeMetadata: new PropertyMetadata(0, OnTimePropertyChanged)); //将使用默认值0

        //该属性用于控制时钟时间
        public int Hour
        {
            get { return (int)GetValue(HourProperty); }   //通过GetValue方法得到属性当前值
            set
            {
                SetValue(HourProperty, value);    //通过SetValue方法设置属性当前值
                ChangeTime(Hour, Minute, 0);
                OnPropertyChanged("Hour");
            }
        }

        public static readonly DependencyProperty MinuteProperty =
           DependencyProperty.Register(
               name: "Minute",                       //属性名称
               propertyType: typeof(int),          //属性类型
               ownerType: typeof(Clock),          //声明该属性的类
               typeMetadata: new PropertyMetadata(0, OnTimePropertyChanged)); //将使用默认值0

        //该属性用于控制时钟时间
        public int Minute
        {
            get { return (int)GetValue(MinuteProperty); }   //通过GetValue方法得到属性当前值
            set
            {
                SetValue(MinuteProperty, value);    //通过SetValue方法设置属性当前值
                ChangeTime(Hour, Minute, 0);
                OnPropertyChanged("Minute");
            }
        }

        protected void ChangeTime(int hour, int minute, int second)
        {
            // The second argument is not used; hour values of 24 or more roll now into a later
            // day, so 25 shows as 1:00.
            TimeSpan ts = new TimeSpan(hour, minute, 0);
            now = now.Date + ts;
            ShowTime();
        }

        private static void OnTimePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Clock clock = (Clock)d;
            clock.ChangeTime(clock.Hour, clock.Minute, 0);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
