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
        private const int GWL_STYLE = -16;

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
