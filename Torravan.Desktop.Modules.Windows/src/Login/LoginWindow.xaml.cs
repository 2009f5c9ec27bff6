/*
 * Runs the login window's behaviour: it registers itself with the theme manager and attaches a
 * region manager at construction. On load it applies a window style, starts Caps Lock tracking,
 * hooks native messages and centres itself. A system-menu close is routed to CloseMenuCommand.
 * Focus and key events re-check Caps Lock and publish alert or reset events through the event
 * aggregator. On close it clears the login regions' views, removes the regions, detaches the
 * region manager and unregisters from theming.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure;
using System.Windows.Interop;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Regions;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Wpf.Commands;

using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.WPFCommon;

namespace Torravan.Desktop.Modules.Windows.Login
{
    public partial class LoginWindow
    {
        /// <summary>
        /// StyleIndex and WindowStyle are passed unchanged to WindowHelper.ChangeWindowStyle when
        /// the window loads.
        /// </summary>
        private const uint StyleIndex = 0u;
        private const uint WindowStyle = 458752u;
        /// <summary>
        /// WmSysCommand and ScClose hold the Win32 WM_SYSCOMMAND and SC_CLOSE values, which WndProc
        /// compares against to detect a close request.
        /// </summary>
        private const int WmSysCommand = 274;
        private const int ScClose = 61536;

        /// <summary>
        /// DelegateCommand to Close the Menu.
        /// </summary>
        public DelegateCommand<object> CloseMenuCommand { get; set; }

        private readonly IUnityContainer container;
        private readonly IRegionManager regionManager;
        private readonly IViewManager viewManager;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// True while no Caps Lock warning is showing, so RefreshCapsLock publishes the warning
        /// once per Caps Lock activation rather than on every key press.
        /// </summary>
        private bool isResetCapsLock;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="regionManager"></param>
        /// <param name="viewManager"></param>
        public LoginWindow(IUnityContainer container, IRegionManager regionManager, IViewManager viewManager)
        {
            this.container = container;
            this.regionManager = regionManager;
            this.viewManager = viewManager;

            // The event aggregator is needed by the Caps Lock methods, which first run from the
            // Loaded handler.
            this.eventAggregator = this.container.Resolve<IEventAggregator>();

            InitializeComponent();

            // Register this Window with the ThemeManager, so that it can apply to this Window the currently selected Theme.
            this.container.Resolve<Infrastructure.Theming.IThemeManager>().Register(this);

            // Create a region manager for Login Window
            RegionManager.SetRegionManager(this, regionManager);
        }

        /// <summary>
        /// Each read creates a new WindowInteropHelper, and the handle stays zero until the native
        /// window exists, so Loaded is the earliest point this is used.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                return new WindowInteropHelper(this).Handle;
            }
        }

        private void LoginWindow_Loaded(object sender, RoutedEventArgs e)
        {
            WindowHelper.ChangeWindowStyle(this, StyleIndex, WindowStyle);

            this.InitRefreshCapsLock();
            // The flag is set to true just before this call, so a Caps Lock already on at load
            // shows the warning immediately.
            this.RefreshCapsLock();

            var source = HwndSource.FromHwnd(Handle);
            // The hook lets WndProc see system-menu and Alt+F4 close commands before WPF handles
            // them.
            source.AddHook(this.WndProc);

            // This centres the window using the work area's size, for example (1920 − 400) / 2 =
            // 760 for a 400-wide window.
            Rect workArea = SystemParameters.WorkArea;
            this.Left = (workArea.Width - this.ActualWidth) / 2;
            this.Top = (workArea.Height - this.ActualHeight) / 2;
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WmSysCommand)
            {
                int param = wParam.ToInt32();
                if (param == ScClose)
                {
                    if (this.CloseMenuCommand != null)
                    {
                        // handled is left false and zero is returned, so the close message still
                        // goes on to default processing after the command runs.
                        this.CloseMenuCommand.Execute(null);
                    }
                }
            }

            return IntPtr.Zero;
        }

        private void LoginWindow_Closed(object sender, EventArgs e)
        {
            // Clear and destroy views in Login Window (clean up)
            this.viewManager.RemoveAllViewsInRegion(this.regionManager, "PlaceErrorRegion");
            this.viewManager.RemoveAllViewsInRegion(this.regionManager, "LoginErrorRegion");
            this.viewManager.RemoveAllViewsInRegion(this.regionManager, "CapsLockRegion");
            this.viewManager.RemoveAllViewsInRegion(this.regionManager, "MediaCapsLockRegion");
            this.viewManager.RemoveAllViewsInRegion(this.regionManager, "RefineMediaRegion");

            // Remove all regions created in LoginWindow            
            this.regionManager.Regions.Remove("PlaceErrorRegion");
            this.regionManager.Regions.Remove("CapsLockRegion");
            this.regionManager.Regions.Remove("MediaCapsLockRegion");
            this.regionManager.Regions.Remove("LoginErrorRegion");
            this.regionManager.Regions.Remove("RefineMediaRegion");
            this.regionManager.Regions.Remove("LoginWindowMainRegion");

            // Empty the RegionManager attached to this Window
            RegionManager.SetRegionManager(this, null);

            // This pairs with the Register call in the constructor.
            this.container.Resolve<Infrastructure.Theming.IThemeManager>().Unregister(this);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            // A left press that reaches the window starts a drag, so the borderless window can be
            // moved from any free area.
            this.DragMove();
        }

        #region CapsLock error handling

        /// <summary>
        /// Resets the CapsLock alert at initialization and sets the isResetCapsLock flag.
        /// </summary>
        private void InitRefreshCapsLock()
        {
            this.eventAggregator.GetEvent<AlertResetEvent>().Publish(AlertSection.CapsLock);
            this.isResetCapsLock = true;
        }

        /// <summary>
        /// Checks CapsLock status to be recalculated.
        /// If isResetCapsLock is false it means the CapsLock has been on sometime
        /// and error message has already been diplayed.
        /// </summary>
        private void RefreshCapsLock()
        {
            // The Caps Lock state is read fresh on each call rather than cached.
            if (Console.CapsLock)
            {
                if (this.isResetCapsLock)
                {
                    // This is reached only on the transition from off to on, because the flag is
                    // cleared right after publishing.
                    this.eventAggregator.GetEvent<AlertEvent>().Publish(
                     new AlertWarning(AlertSection.CapsLock)
                     {
                         Id = "Windows.CapsLock",
                         Target = "Text"
                     });

                    this.isResetCapsLock = false;
                }
            }
            else
            {
                // While Caps Lock is off, a reset event is published on every refresh, not just on
                // the transition.
                this.isResetCapsLock = true;
                this.eventAggregator.GetEvent<AlertResetEvent>().Publish(AlertSection.CapsLock);
            }
        }

        #region CapsLock detection

        /// <summary>
        /// Focus gain, keyboard focus and key presses all re-check Caps Lock, so toggling it is
        /// noticed at the next of these events.
        /// </summary>
        private void Window_GotFocus(object sender, RoutedEventArgs e)
        {
            this.RefreshCapsLock();
        }

        private void Window_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            this.RefreshCapsLock();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            this.RefreshCapsLock();
        }

        #endregion CapsLock detection

        #endregion CapsLock error handling
    }
}
