using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// Window carrying out the custom window commands of its buttons: minimize, and maximize,
    /// which restores a maximized window.
    /// </summary>
    public class CustomWindow : Window
    {
        public CustomWindow()
        {
            CommandBindings.Add(new CommandBinding(CustomWindowCommands.MinimizeWindow, (sender, e) => WindowState = WindowState.Minimized));
            CommandBindings.Add(new CommandBinding(CustomWindowCommands.MaximizeWindow,
                (sender, e) => WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized));
        }
    }

    /// <summary>
    /// Flashes a window's task bar button and caption until stopped.
    /// </summary>
    public static class FlashWindow
    {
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
            var info = new FLASHWINFO { hwnd = handle, dwFlags = flags, uCount = uint.MaxValue };
            info.cbSize = (uint)Marshal.SizeOf(info);
            return FlashWindowEx(ref info);
        }
    }
}
