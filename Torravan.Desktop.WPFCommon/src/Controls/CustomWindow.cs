/*
 * Provides a WPF window base that carries out its own minimize, maximize/restore and close
 * commands and decides where a maximized window goes, plus a helper that flashes any window's
 * taskbar button. The constructor binds the three routed commands, and virtual hooks can take over
 * the minimize and maximize steps. OnStateChanged passes each new state to a hook. Once the native
 * window exists, OnSourceInitialized installs a message hook that answers WM_GETMINMAXINFO, so a
 * maximized window is sized to the monitor it is on. FlashWindow works on its own, on any window
 * handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// Window carrying out the custom window commands of its buttons: minimize, maximize (which
    /// restores a maximized window) and close. A subclass handles a button itself by returning
    /// true from its OnButton...Click, is told of each state change (0 normal, 1 minimized,
    /// 2 maximized) and may change the maximized bounds.
    /// </summary>
    public class CustomWindow : Window
    {
        /// <summary>
        /// MONITOR_DEFAULTTONEAREST makes MonitorFromWindow return the nearest monitor instead of
        /// none when the window lies off every screen.
        /// </summary>
        private const int WM_GETMINMAXINFO = 0x0024, MONITOR_DEFAULTTONEAREST = 2;

        /// <summary>
        /// Set by a window that must keep its size: it gets no sizing border.
        /// </summary>
        protected bool _maskResizeCursor;

        /// <summary>
        /// The bindings sit on the window itself, so a button anywhere inside it that raises one of
        /// these commands is handled here.
        /// </summary>
        public CustomWindow()
        {
            CommandBindings.Add(new CommandBinding(CustomWindowCommands.MinimizeWindow, (sender, e) =>
            {
                // A hook that returns true has handled the click, and the window state is left as
                // it is.
                if (!OnButtonMinimizeClick()) WindowState = WindowState.Minimized;
            }));
            CommandBindings.Add(new CommandBinding(CustomWindowCommands.MaximizeWindow, (sender, e) =>
            {
                // One command toggles between maximized and normal. The restore hook is only told
                // of the change and cannot stop it, unlike the other two hooks.
                if (WindowState == WindowState.Maximized)
                {
                    OnButtonRestoreClick();
                    WindowState = WindowState.Normal;
                }
                else if (!OnButtonMaximizeClick()) WindowState = WindowState.Maximized;
            }));
            // Close has no hook, but the usual Closing event still lets a handler cancel it.
            CommandBindings.Add(new CommandBinding(CustomWindowCommands.CloseWindow, (sender, e) => Close()));
        }

        protected virtual bool OnButtonMinimizeClick() { return false; }

        protected virtual bool OnButtonMaximizeClick() { return false; }

        protected virtual void OnButtonRestoreClick() { }

        protected virtual void OnMinMaxSizeChanged(int sizeState) { }

        protected override void OnStateChanged(EventArgs e)
        {
            base.OnStateChanged(e);
            // The WindowState enum values Normal, Minimized and Maximized cast to 0, 1 and 2.
            OnMinMaxSizeChanged((int)WindowState);
        }

        /// <summary>
        /// OnSourceInitialized is the first point at which the HwndSource exists, so the hook can
        /// only be added here. ResizeMode is also set before the window is first shown.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            if (_maskResizeCursor) ResizeMode = ResizeMode.NoResize;
            var source = PresentationSource.FromVisual(this) as HwndSource;
            if (source != null) source.AddHook(WndProc);
        }

        /// <summary>
        /// Setting handled to true keeps WPF's default handling away from the message. Returning
        /// zero is what Windows expects once WM_GETMINMAXINFO is processed. This path always passes
        /// false, so the work area is used here.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_GETMINMAXINFO)
            {
                WmGetMinMaxInfo(hwnd, lParam, false);
                handled = true;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Maximizes onto the work area of the window's monitor, or onto the whole monitor height
        /// when the window is docked as a visible bar.
        /// </summary>
        protected virtual void WmGetMinMaxInfo(IntPtr hwnd, IntPtr lParam, bool isDockedNotHidden)
        {
            // The native struct is copied out, changed and written back at the end of the method.
            // Changes made only to this copy would never reach Windows.
            var mmi = (MINMAXINFO)Marshal.PtrToStructure(lParam, typeof(MINMAXINFO));
            // cbSize must be set before GetMonitorInfo, which checks it.
            var info = new MONITORINFO { cbSize = Marshal.SizeOf(typeof(MONITORINFO)) };
            IntPtr monitor = MonitorFromWindow(hwnd, MONITOR_DEFAULTTONEAREST);
            // If the monitor cannot be found, the struct goes back unchanged and the Windows
            // defaults apply.
            if (monitor != IntPtr.Zero && GetMonitorInfo(monitor, ref info))
            {
                RECT area = isDockedNotHidden ? info.rcMonitor : info.rcWork;
                // The position is relative to the monitor's origin. For example, a monitor at left
                // 1920 whose work area also starts at 1920 gives x = 0.
                mmi.ptMaxPosition = new POINT(area.left - info.rcMonitor.left, area.top - info.rcMonitor.top);
                // Example: a work area 1040 high and a GetWindowMaxHeight of 900 give a maximized
                // height of 900.
                mmi.ptMaxSize = new POINT(area.right - area.left, Math.Min(area.bottom - area.top, GetWindowMaxHeight()));
            }
            Marshal.StructureToPtr(mmi, lParam, true);
        }

        /// <summary>
        /// A subclass can override this to cap the maximized height. The default returns the
        /// work-area height from SystemParameters.
        /// </summary>
        protected virtual int GetWindowMaxHeight()
        {
            return (int)SystemParameters.WorkArea.Height;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;

            public POINT(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT { public int left, top, right, bottom; }

        /// <summary>
        /// The field order must match the native MINMAXINFO, because the layout is copied to and
        /// from unmanaged memory by position.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct MINMAXINFO { public POINT ptReserved, ptMaxSize, ptMaxPosition, ptMinTrackSize, ptMaxTrackSize; }

        [StructLayout(LayoutKind.Sequential)]
        private struct MONITORINFO { public int cbSize; public RECT rcMonitor, rcWork; public int dwFlags; }

        [DllImport("user32.dll")]
        private static extern IntPtr MonitorFromWindow(IntPtr hwnd, int flags);

        [DllImport("user32.dll")]
        private static extern bool GetMonitorInfo(IntPtr monitor, ref MONITORINFO info);
    }

    /// <summary>
    /// Flashes a window's task bar button and caption until stopped.
    /// </summary>
    public static class FlashWindow
    {
        /// <summary>
        /// FLASHW_ALL flashes both the caption and the taskbar button. Adding FLASHW_TIMER keeps it
        /// flashing until a FLASHW_STOP call.
        /// </summary>
        private const uint FLASHW_STOP = 0, FLASHW_ALL = 3, FLASHW_TIMER = 4;

        [StructLayout(LayoutKind.Sequential)]
        private struct FLASHWINFO
        {
            public uint cbSize;
            public IntPtr hwnd;
            public uint dwFlags;
            public uint uCount;
            public uint dwTimeout;
        }

        [DllImport("user32.dll")]
        private static extern bool FlashWindowEx(ref FLASHWINFO pwfi);

        public static bool Start(IntPtr handle)
        {
            return Flash(handle, FLASHW_ALL | FLASHW_TIMER);
        }

        public static bool Stop(IntPtr handle)
        {
            return Flash(handle, FLASHW_STOP);
        }

        private static bool Flash(IntPtr handle, uint flags)
        {
            // A dwTimeout of zero uses the default cursor blink rate.
            var info = new FLASHWINFO { hwnd = handle, dwFlags = flags, uCount = uint.MaxValue };
            info.cbSize = (uint)Marshal.SizeOf(info);
            // FlashWindowEx returns the window's caption state from before the call, not whether
            // the call succeeded.
            return FlashWindowEx(ref info);
        }
    }
}
