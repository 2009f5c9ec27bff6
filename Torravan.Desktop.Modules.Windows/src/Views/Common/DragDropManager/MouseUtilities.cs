/*
 * Gives the current mouse position relative to a given WPF visual. It reads the cursor's screen
 * position through Win32 and converts it to client coordinates of the window that hosts the
 * visual. It then subtracts the visual's offset within that window's root visual.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace Torravan.Desktop.Modules.Windows.Views.Common.DragDropManager
{
    /// <summary>
    /// Manager Mouse operations
    /// </summary>
    public class MouseUtilities
    {
        /// <summary>
        /// Sequential layout keeps the two 32-bit fields in the order of the Win32 POINT structure
        /// that the imported functions fill.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct Win32Point
        {
            public Int32 X;
            public Int32 Y;
        };

        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(ref Win32Point pt);

        [DllImport("user32.dll")]
        private static extern bool ScreenToClient(IntPtr hwnd, ref Win32Point pt);

        /// <summary>
        /// Get the mouse position
        /// </summary>
        /// <param name="relativeTo">relatinve object</param>
        /// <returns>Mouse position</returns>
        public static Point GetMousePosition(System.Windows.Media.Visual relativeTo)
        {
            Win32Point mouse; 
            mouse = new Win32Point();
            GetCursorPos(ref mouse);

            // The visual must be shown in a window whose presentation source is an HwndSource,
            // because its handle is needed for ScreenToClient.
            var presentationSource = (HwndSource)PresentationSource.FromVisual(relativeTo);
            ScreenToClient(presentationSource.Handle, ref mouse);

            GeneralTransform transform = relativeTo.TransformToAncestor(presentationSource.RootVisual);
            // The visual's top-left corner in root coordinates: if it lies at (100, 50) and the
            // cursor is at (130, 70) in the client area, the result is (30, 20).
            Point offset = transform.Transform(new Point(0, 0));
            return new Point(mouse.X - offset.X, mouse.Y - offset.Y);
        }
    }
}
