/*
 * Declares user32.dll P/Invoke bindings that read the screen cursor position and read or write a
 * window's extended style, along with the extended-style index and the layered and transparent
 * flag values those style calls take.
 */
using System;
using System.Runtime.InteropServices;

namespace Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView
{
    class Win32
    {
        /// <summary>
        /// Sequential layout matches the native two-int POINT, so GetCursorPos can fill it directly
        /// through the out parameter.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;

            public POINT(int x, int y)
            {
                X = x;
                Y = y;
            }
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool GetCursorPos(out POINT pt);

        public static int GWL_EXSTYLE = -20;
        public static int WS_EX_LAYERED = 0x80000;
        public static int WS_EX_TRANSPARENT = 0x20;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int newVal);
    }
}
