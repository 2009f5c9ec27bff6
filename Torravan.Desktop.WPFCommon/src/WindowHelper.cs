using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using Screen = System.Windows.Forms.Screen;

namespace Torravan.Desktop.WPFCommon
{
    public static class WindowHelper
    {
        private const int GWL_STYLE = -16, GWL_EXSTYLE = -20;

        [DllImport("user32.dll")]
        private static extern uint GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern uint SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong);

        /// <summary>
        /// Gives the window's style the styleToAdd bits and takes the styleToRemove bits out of it,
        /// e.g. 0x70000 takes away the minimize and maximize boxes and the sizing border.
        /// </summary>
        public static void ChangeWindowStyle(Window window, uint styleToAdd, uint styleToRemove)
        {
            IntPtr handle = new WindowInteropHelper(window).Handle;
            SetWindowLong(handle, GWL_STYLE, (GetWindowLong(handle, GWL_STYLE) | styleToAdd) & ~styleToRemove);
        }

        /// <summary>
        /// Same as ChangeWindowStyle on the extended style, e.g. 0x80 is the tool window style,
        /// which keeps the window out of the task bar.
        /// </summary>
        public static void ChangeWindowStyleEx(Window window, uint styleToAdd, uint styleToRemove)
        {
            IntPtr handle = new WindowInteropHelper(window).Handle;
            SetWindowLong(handle, GWL_EXSTYLE, (GetWindowLong(handle, GWL_EXSTYLE) | styleToAdd) & ~styleToRemove);
        }

        /// <summary>
        /// Pixels per WPF unit of the screen, across and down (1.25 at 120 dpi).
        /// </summary>
        public static void GetSystemDPIFactors(ref double xFactor, ref double yFactor)
        {
            using (var graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                xFactor = graphics.DpiX / 96.0;
                yFactor = graphics.DpiY / 96.0;
            }
        }

        public static double ConvertPixelToWPFUnit(double pixels)
        {
            double xFactor = 1, yFactor = 1;
            GetSystemDPIFactors(ref xFactor, ref yFactor);
            return pixels / xFactor;
        }

        public static double ConvertWPFUnitToPixel(double units)
        {
            double xFactor = 1, yFactor = 1;
            GetSystemDPIFactors(ref xFactor, ref yFactor);
            return units * xFactor;
        }

        /// <summary>
        /// The working area of the screen showing the window, in WPF units.
        /// </summary>
        public static Rect GetRealWorkingArea(Window window)
        {
            var area = GetScreen(window).WorkingArea;
            return new Rect(ConvertPixelToWPFUnit(area.Left), ConvertPixelToWPFUnit(area.Top), ConvertPixelToWPFUnit(area.Width), ConvertPixelToWPFUnit(area.Height));
        }

        /// <summary>
        /// Gives a minimized window back its normal size.
        /// </summary>
        public static void RestoreWindow(Window window)
        {
            if (window.WindowState == WindowState.Minimized) window.WindowState = WindowState.Normal;
        }

        /// <summary>
        /// Shows the window restored and above the others, and activates it.
        /// </summary>
        public static void BringToFront(Window window)
        {
            RestoreWindow(window);
            window.Show();
            window.Activate();
            window.Topmost = !window.Topmost;
            window.Topmost = !window.Topmost;
        }

        /// <summary>
        /// Moves the window with the mouse while its left button is down.
        /// </summary>
        public static void DragMove(Window window)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed) window.DragMove();
        }

        /// <summary>
        /// The screen showing the element's window; the primary screen when it has none yet.
        /// </summary>
        public static Screen GetScreen(FrameworkElement element)
        {
            Window window = element as Window ?? Window.GetWindow(element);
            IntPtr handle = window == null ? IntPtr.Zero : new WindowInteropHelper(window).Handle;
            return handle == IntPtr.Zero ? Screen.PrimaryScreen : Screen.FromHandle(handle);
        }

        /// <summary>
        /// Puts the window at left and top when that point is on a screen, else at the top left of
        /// the primary screen's working area (a screen may have been taken away since).
        /// </summary>
        public static void CheckAndFixWindowPosition(Window window, double left, double top)
        {
            var point = new System.Drawing.Point((int)left, (int)top);
            if (!Screen.AllScreens.Any(screen => screen.WorkingArea.Contains(point)))
            {
                left = Screen.PrimaryScreen.WorkingArea.Left;
                top = Screen.PrimaryScreen.WorkingArea.Top;
            }
            window.Left = left;
            window.Top = top;
        }
    }

    /// <summary>
    /// Shows a shortcut, e.g. "Ctrl+Shift+A"; "" when there is none.
    /// </summary>
    public class ShortcutToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var gesture = value as KeyGesture;
            if (gesture != null) return gesture.GetDisplayStringForCulture(culture ?? CultureInfo.CurrentCulture);
            return value == null ? "" : value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
