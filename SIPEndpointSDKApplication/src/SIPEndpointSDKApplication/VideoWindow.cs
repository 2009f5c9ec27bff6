/*
 * Embeds a Windows Forms panel in a WPF window through a WindowsFormsHost, so video can be drawn
 * onto a native control, and lays a centred text label over it in the same grid cell. The owner
 * drives the window with ShowVideo, HideVideoPanel, UpdateVideoRatio and IsWaitingVideoStarted.
 * The three buttons only raise events, and the owner then reads IsCameraMuted and
 * IsThumbnailVisible. Each size change of the grid, and each ratio change, sizes the host from the
 * ratio picked out of the layout.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms.Integration;
using Torravan.Platform.Commons.Logging;

namespace SIPEndpointSDKApplication
{
    /// <summary>
    /// Window of a video session: the panel the SDK draws into, a label shown while the video is
    /// awaited or the call held, and the buttons to switch views, stop the camera and show the
    /// thumbnail. The panel keeps the ratio of the picture shown in full.
    /// </summary>
    public class VideoWindow : Window, IVideoWindow
    {
        private readonly ILogger _logger;
        private readonly IVideoWindowLayout _layout;
        private readonly WindowsFormsHost _host = new WindowsFormsHost();
        private readonly TextBlock _label = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
        private readonly ToggleButton _camera = new ToggleButton { Content = "Camera", Margin = new Thickness(2) };
        private readonly ToggleButton _thumbnail = new ToggleButton { Content = "Thumbnail", Margin = new Thickness(2) };
        private readonly Grid _area = new Grid();
        /// <summary>
        /// Width divided by height of the picture now shown, taken from the layout. While it is
        /// zero or less, FitPanel leaves the host's size alone.
        /// </summary>
        private float _ratio;

        public event EventHandler SwitchViews;
        public event EventHandler MuteUnmuteCamera;
        public event EventHandler ShowHideThumbnailVideo;

        public VideoWindow(ILogger logger, IVideoWindowLayout layout)
        {
            _logger = logger.CreateChildLogger("VideoWindow");
            _layout = layout;
            _ratio = layout.LocalRatio;
            // AlwaysOnTop is read from the layout only once, here at construction.
            Topmost = layout.AlwaysOnTop;
            Panel = new System.Windows.Forms.Panel { BackColor = System.Drawing.Color.Black };
            _host.Child = Panel;

            Button switchViews = new Button { Content = "Switch", Margin = new Thickness(2), ToolTip = LanguageDictionary.Translate("SIPEndpoint.SwitchViews", "ToolTip", "Switch Views") };
            switchViews.Click += (s, e) => Raise(SwitchViews);
            // A ToggleButton flips IsChecked before it raises Click, so the tooltips and the
            // event's handlers already see the new state.
            _camera.Click += (s, e) => { UpdateToolTips(); Raise(MuteUnmuteCamera); };
            _thumbnail.Click += (s, e) => { UpdateToolTips(); Raise(ShowHideThumbnailVideo); };
            UpdateToolTips();

            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
            buttons.Children.Add(switchViews);
            buttons.Children.Add(_camera);
            buttons.Children.Add(_thumbnail);
            // The host goes into the grid before the label, and a later Grid child draws over
            // earlier ones, so the label covers the video whenever both are visible.
            _area.Children.Add(_host);
            _area.Children.Add(_label);
            // Every layout change of the area refits the host, so the picture keeps its shape
            // while the window is resized.
            _area.SizeChanged += (s, e) => FitPanel();
            DockPanel dock = new DockPanel();
            // The button row is docked to the bottom and added first, so it keeps its own height.
            // The area is the last child and fills the rest, because LastChildFill is on by
            // default.
            DockPanel.SetDock(buttons, Dock.Bottom);
            dock.Children.Add(buttons);
            dock.Children.Add(_area);
            Content = dock;
        }

        public System.Windows.Forms.Panel Panel { get; private set; }

        public bool IsThumbnailVisible
        {
            get { return _thumbnail.IsChecked == true; }
            // Setting IsChecked from code does not raise Click, so no ShowHideThumbnailVideo event
            // follows and the tooltip has to be refreshed here.
            set { _thumbnail.IsChecked = value; UpdateToolTips(); }
        }

        public bool IsCameraMuted
        {
            get { return _camera.IsChecked == true; }
        }

        public bool IsWaitingVideoStarted
        {
            get { return _label.Visibility == Visibility.Visible; }
            // Both values clear the text, which removes any "On Hold" text left by HideVideoPanel;
            // true shows an empty label over the video.
            set { _label.Text = ""; _label.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public bool BackToNormal { get; set; }

        public void ShowVideo()
        {
            _logger.Debug("ShowVideo()");
            // Undoes HideVideoPanel, which only hides the host and never the window.
            _host.Visibility = Visibility.Visible;
            IsWaitingVideoStarted = true;
            Show();
            Activate();
        }

        public void HideWindow()
        {
            Hide();
        }

        public void HideVideoPanel(bool onHold)
        {
            // Hidden rather than Collapsed keeps the host in layout, so it keeps the size FitPanel
            // gave it and needs no refit when shown again.
            _host.Visibility = Visibility.Hidden;
            _label.Text = onHold ? LanguageDictionary.Translate("SIPEndpoint.OnHold", "Text", "On Hold") : "";
            _label.Visibility = Visibility.Visible;
        }

        public void UpdateVideoRatio(bool local)
        {
            // Refits at once, because changing the ratio alone fires no size event.
            _ratio = local ? _layout.LocalRatio : _layout.RemoteRatio;
            FitPanel();
        }

        /// <summary>
        /// Does nothing before the first layout pass, while ActualHeight is still zero, or while no
        /// positive ratio is known, since the height is the width divided by the ratio.
        /// </summary>
        private void FitPanel()
        {
            // The largest rectangle of the picture's ratio that fits the area.
            if (_ratio > 0 && _area.ActualHeight > 0)
            {
                // Example: an 800 by 600 area with ratio 16/9 gives width min(800, 1066.7) = 800
                // and height 450; a 400 by 600 area with ratio 4/3 gives width 400 and height 300.
                _host.Width = Math.Min(_area.ActualWidth, _area.ActualHeight * _ratio);
                _host.Height = _host.Width / _ratio;
            }
        }

        private void UpdateToolTips()
        {
            // Each tooltip names what the next click will do. A checked camera button means the
            // camera is stopped, so its tooltip offers Start Camera.
            _camera.ToolTip = IsCameraMuted ? LanguageDictionary.Translate("SIPEndpoint.UnmuteCamera", "ToolTip", "Start Camera") : LanguageDictionary.Translate("SIPEndpoint.MuteCamera", "ToolTip", "Stop Camera");
            _thumbnail.ToolTip = IsThumbnailVisible ? LanguageDictionary.Translate("SIPEndpoint.HideThumbnailVideo", "ToolTip", "Hide Thumbnail Video") : LanguageDictionary.Translate("SIPEndpoint.ShowThumbnailVideo", "ToolTip", "Show Thumbnail Video");
        }

        private void Raise(EventHandler handler)
        {
            // The handler arrives as a parameter, a copy of the event's delegate taken by the
            // caller, so an unsubscribe between this test and the call cannot make it null.
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
