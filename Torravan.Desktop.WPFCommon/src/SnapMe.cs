/*
 * Makes a WPF window snap to the edges of the screen's working area while it is being dragged.
 * Setting the attached SnapDistance property on a Window creates one SnapMe for it, kept in a
 * static dictionary until the window closes, and hooks the window's message procedure once its
 * handle exists. On each position-changing message, OnPreviewPositionChanged compares the proposed
 * position with the working area shrunk by SnapDistance. When an edge is close enough it rewrites
 * the position in place and raises the bubbling WindowSnapped routed event with the side that
 * snapped. Holding Shift or Ctrl while moving suppresses snapping.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Automation;
using System.Windows.Forms;
using Point = System.Drawing.Point;

namespace Torravan.Desktop.WPFCommon
{
    public class SnapMe
    {
        /// <summary>
        /// Reads the cursor position in screen coordinates; snapping on an axis requires the cursor
        /// to be inside the working area on that side.
        /// </summary>
        [DllImport("user32")]   
        private static extern int GetCursorPos(ref Point lpPoint);
        private IntPtr windowHandle;  
        /// <summary>
        /// Weak reference, so this object does not by itself keep its window alive; Target returns
        /// null once the window is gone.
        /// </summary>
        private WeakReference owner;  

       /// <summary>
       /// Reads the live attached value from the target window, so a later change to the property
       /// applies on the next move without re-hooking.
       /// </summary>
       public Thickness SnapDistance   
            
        {
            get   
            {
                return GetSnapDistance(Target);
            }
            set   
            {
                SetSnapDistance(Target, value);
            }
        }
        public static Thickness GetSnapDistance(DependencyObject obj)   
        {
            return (Thickness)obj.GetValue(SnapDistanceProperty);
        }
        public static void SetSnapDistance(DependencyObject obj, Thickness value)  
        {
            obj.SetValue(SnapDistanceProperty, value);
        }

        /// <summary>
        /// The default of -1 on every side disables snapping everywhere, since each side is only
        /// checked when its value is zero or more. The change callback is what wires the window up.
        /// </summary>
        public static readonly DependencyProperty SnapDistanceProperty =
         DependencyProperty.RegisterAttached("SnapDistance", typeof(Thickness), typeof(SnapMe),
         new UIPropertyMetadata(new Thickness(-1.0d), OnSnapDistanceChanged));

        /// <summary>
        /// Raised on the target window with SnappedRoutedEventArgs carrying the window and the side
        /// that snapped.
        /// </summary>
        public static readonly RoutedEvent WindowSnappedEvent = EventManager.RegisterRoutedEvent("WindowSnapped", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SnapMe));
        
        /// <summary>
        /// o must be a UIElement; the direct cast throws otherwise.
        /// </summary>
        public static void AddWindowSnappedHandler(DependencyObject o, RoutedEventHandler handler) 
        {
            UIElement element = (UIElement)o;
            element.AddHandler(WindowSnappedEvent, handler);
        }
        public static void RemoveWindowSnappedHandler(DependencyObject o, RoutedEventHandler handler)
        {
            UIElement element = (UIElement)o;
            element.RemoveHandler(WindowSnappedEvent, handler);
        }

        /// <summary>
        /// Raises the WindowSnappedEvent routed event
        /// </summary>
        /// <param name="snapArea"></param>
        private void OnWindowSnapped(Dock snapArea) 
        {
            Target.RaiseEvent(new SnappedRoutedEventArgs(WindowSnappedEvent, Target, snapArea)); 
        }
        /// <summary>
        /// When the SnapDistance property changes, this method will add SnapMe to the global dictionary
        /// and wire up the Closed event.
        /// </summary>
        /// <param name="dependencyObject"></param>
        /// <param name="e"></param>
        private static void OnSnapDistanceChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // Only Windows are wired up; on any other object the value is stored but nothing
            // snaps. The first change for a window creates its SnapMe, and later changes only
            // update the value that SnapDistance reads.
            Window targetWindow = dependencyObject as Window;
            if (targetWindow != null)
            {
                SnapMe snapMe = null;
                if (!snapMeByWindow.TryGetValue(targetWindow, out snapMe))
                {
                    snapMe = new SnapMe();
                    snapMe.Target = targetWindow;
                    snapMeByWindow.Add(targetWindow, snapMe);
                    targetWindow.Closed += window_Closed;
                }
            }
        }

        /// <summary>
        /// Removing the entry and unsubscribing lets the static dictionary release the closed
        /// window.
        /// </summary>
        private static void window_Closed(object sender, EventArgs e)
        {
            Window window = sender as Window;
            if (window != null)
            {
                snapMeByWindow.Remove(window);
                window.Closed -= window_Closed;
            }
        }

        private Window Target
        {
            get 
            {
                if (owner != null)
                {
                    return owner.Target as Window;
                }

                return null;
            }
            // Hooks WndProc into the window's message loop. If the window has no handle yet, the
            // hook is added in SourceInitialized once the handle exists. In design mode nothing is
            // hooked and owner stays unchanged.
            set
            {
                //Получаем указатель на окно и инициализируем экземпляр класса WindowInteropHelper.
                if (DesignerProperties.GetIsInDesignMode(value))   
                {
                    return;
                }
                // When re-targeting after a handle was obtained, the hook is first taken off the
                // previous handle, so the old window stops feeding its messages to this instance.
                if (owner != null && windowHandle != IntPtr.Zero)   
                {
                    HwndSource source = HwndSource.FromHwnd(windowHandle);
                    source.RemoveHook(WndProc);
                }
                owner = new WeakReference(value);   
                windowHandle = new WindowInteropHelper(value).Handle;
                if (windowHandle == IntPtr.Zero)   
                {
                    value.SourceInitialized += (sender, e) =>   
                    {
                        windowHandle = new WindowInteropHelper((Window)sender).Handle;
                        HwndSource source = HwndSource.FromHwnd(windowHandle);
                        source.AddHook(WndProc);
                    };

                    return;
                }

                HwndSource.FromHwnd(windowHandle).AddHook(WndProc);   
            }
        }

        //enum позволяет работать с системными константами, использующимися в методе WndProc.
        enum WindowMessage
        {
            NULL = 0x00,
            Create = 0x01,
            Destroy = 0x02,
            Move = 0x03,
            Size = 0x05,
            Activate = 0x06,
            SetFocus = 0x07,
            KillFocus = 0x08,
            Enable = 0x0A,
            SetRedraw = 0x0B,
            SetText = 0x0C,
            GetText = 0x0D,
            GetTextLength = 0x0E,
            Paint = 0x0F,
            Close = 0x10,
            QueryEndSession = 0x11,
            Quit = 0x12,
            QueryOpen = 0x13,
            EraseBackground = 0x14,
            SystemColorChange = 0x15,
            /// <summary>
            /// WndProc acts only on this message; its lParam points to the WindowPosition the
            /// system is about to apply.
            /// </summary>
            WindowPositionChanging = 0x0046,
            WindowPositionChanged = 0x0047,
            SetIcon = 0x0080,
            CreateNonClientArea = 0x0081,
            DestroyNonClientArea = 0x0082,
            CalculateNonClientSize = 0x0083,
            HitTestNonClientArea = 0x0084,
            PaintNonClientArea = 0x0085,
            ActivateNonClientArea = 0x0086,
            GetDialogCode = 0x0087,
            SyncPaint = 0x0088,
            NonClientMouseMove = 0x00A0,
            NonClientLeftButtonDown = 0x00A1,
            NonClientLeftButtonUp = 0x00A2,
            NonClientLeftButtonDoubleClick = 0x00A3,
            NonClientRightButtonDown = 0x00A4,
            NonClientRightButtonUp = 0x00A5,
            NonClientRightButtonDoubleClick = 0x00A6,
            NonClientMiddleButtonDown = 0x00A7,
            NonClientMiddleButtonUp = 0x00A8,
            NonClientMiddleButtonDoubleClick = 0x00A9,
            SysKeyDown = 0x0104,
            SysKeyUp = 0x0105,
            SysChar = 0x0106,
            SysDeadChar = 0x0107,
            SysCommand = 0x0112,
            Hotkey = 0x0312,
            DwmCompositionChanged = 0x031E,
            User = 0x0400,
            App = 0x8000,

            Moving = 0x0216
        }
        /// <summary>
        /// Flags field of WindowPosition; only NoMove is tested, to skip changes in which the
        /// position fields are not applied.
        /// </summary>
        [Flags]
        enum WindowPositionFlags
        {
            AsyncWindowPosition = 0x4000,
            DeferErase = 0x2000,
            DrawFrame = 0x0020,
            FrameChanged = 0x0020,
            HideWindow = 0x0080,
            NoActivate = 0x0010,
            NoCopyBits = 0x0100,
            NoMove = 0x0002,
            NoOwnerZorder = 0x0200,
            NoRedraw = 0x0008,
            NoReposition = 0x0200,
            NoSendChanging = 0x0400,
            NoSize = 0x0001,
            NoZorder = 0x0004,
            ShowWindow = 0x0040,
        }

        /// <summary>
        /// Message processing
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <param name="handled"></param>
        /// <returns></returns>
        // реализует обработку сообщений, за появление которых отвечает точка подключения метода.
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)  
        {
          // Every message is passed on unhandled with a zero result; the hook only edits the
          // position data in place.
          WindowMessage wm = (WindowMessage)msg;  
            IntPtr result = IntPtr.Zero;  
            if (wm == WindowMessage.WindowPositionChanging)   
            {
                IntPtr changedResult = OnPreviewPositionChanged(wParam, lParam, ref handled);
                if (changedResult != IntPtr.Zero)
                {
                    result = changedResult;
                }
            }
            return result;  
        }

        /// <summary>
        /// Puts the window to the edge of the screen
        /// </summary>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <param name="handled"></param>
        /// <returns></returns>
        private IntPtr OnPreviewPositionChanged(IntPtr wParam, IntPtr lParam, ref bool handled)  
        {
              bool changed = false;   
            // Copies the proposed position out of unmanaged memory; edits only reach the system
            // after StructureToPtr writes them back.
            WindowPosition position = (WindowPosition)Marshal.PtrToStructure(lParam, typeof(WindowPosition));  
            Dock snapArea = Dock.Top;  
            if ((position.Flags & WindowPositionFlags.NoMove) == 0 &&   
                (Keyboard.Modifiers & (ModifierKeys.Shift | ModifierKeys.Control)) == 0)  
            {

                // default to the virtual screen (includes all monitors).        
                Rect workingRect = new Rect(SystemInformation.VirtualScreen.Left, SystemInformation.VirtualScreen.Top, SystemInformation.VirtualScreen.Width, SystemInformation.VirtualScreen.Height);  
                // use the working area of the monitor that holds the window.
                Point windowPoint = new Point(position.Left, position.Top);  
                // The monitor is chosen by the window's proposed top-left corner. If that corner
                // is outside the monitor's working area (for example under a taskbar or off
                // screen), the whole virtual screen is used instead.
                Screen currentScreen = Screen.FromPoint(windowPoint);  
                if (currentScreen.WorkingArea.Contains(windowPoint))   
                {
                    workingRect = new Rect(currentScreen.WorkingArea.Left,
                        currentScreen.WorkingArea.Top,
                        currentScreen.WorkingArea.Width,
                        currentScreen.WorkingArea.Height);
                }

                // create a border by subtracting the snap distance.  
                Rect snapBorder = new Rect(workingRect.Left + SnapDistance.Left,  
                    workingRect.Top + SnapDistance.Top,
                    workingRect.Width - (SnapDistance.Left + SnapDistance.Right),
                    workingRect.Height - (SnapDistance.Top + SnapDistance.Bottom));

                // Seeded with the working area's top-left before GetCursorPos overwrites it with
                // the cursor's screen position.
                Point pt = new Point((int)workingRect.Left, (int)workingRect.Top);  
                GetCursorPos(ref pt);

                // see if we're within the snap boundary.  
                if (SnapDistance.Left >= 0 && position.Left < snapBorder.Left && position.Left > workingRect.Left && pt.X >= workingRect.Left)
                {
                    // Example: a working area from 0 to 1920 across and SnapDistance.Left 20 make
                    // snapBorder.Left 20. A proposed Left of 12 is moved to 0, while a Left of 0
                    // or less, or 20 or more, is left alone, so a window already at or past the
                    // edge is not pulled back.
                    position.Left = (int)workingRect.Left;
                    changed = true;
                    snapArea = Dock.Left;

                }
                if (SnapDistance.Top >= 0 && position.Top < snapBorder.Top && position.Top > workingRect.Top && pt.Y >= workingRect.Top)
                {
                    position.Top = (int)workingRect.Top;
                    changed = true;
                    snapArea = Dock.Top;

                }
                if (SnapDistance.Right >= 0 && position.Right > snapBorder.Right && position.Right < workingRect.Right && pt.X <= workingRect.Right)
                {
                    // Keeps the width and moves Left so the right edge lands on the working area's
                    // right edge. With that edge at 1920, SnapDistance.Right 20 (border at 1900)
                    // and width 400, a proposed right edge of 1910 gives Left 1520.
                    position.Left = (int)(workingRect.Right - position.Width);
                    changed = true;
                    snapArea = Dock.Right;
                }
                if (SnapDistance.Bottom >= 0 && position.Bottom > snapBorder.Bottom && position.Bottom < workingRect.Bottom && pt.Y <= workingRect.Bottom)
                {
                    position.Top = (int)(workingRect.Bottom - position.Height);
                    changed = true;
                    // Sides are checked Left, Top, Right, Bottom and each hit overwrites snapArea.
                    // When two sides snap at once the event reports the later one, for example
                    // Bottom rather than Left.
                    snapArea = Dock.Bottom;
                }
            }
            if (changed)   
            {
                // Writes the adjusted structure back into the message's lParam so the window lands
                // at the snapped position, then notifies listeners.
                Marshal.StructureToPtr(position, lParam, true);
                OnWindowSnapped(snapArea); 
            }

            return IntPtr.Zero;  
        }

        //WindowPosition представляет структуру окна, которая передается для проверки при каждом перемещении.
         [StructLayout(LayoutKind.Sequential)]    
        struct WindowPosition
        {
            /// <summary>
            /// Mirrors the Win32 WINDOWPOS layout in sequential order, which Marshal relies on to
            /// copy it to and from lParam; the fields must not be reordered or added to.
            /// </summary>
            public IntPtr Handle;   
            public IntPtr HandleInsertAfter;   
            public int Left;   
            public int Top;
            public int Width;
            public int Height;
            public WindowPositionFlags Flags;

            /// <summary>
            /// Derived edges; properties add nothing to the marshalled layout.
            /// </summary>
            public int Right { get { return Left + Width; } }  
            public int Bottom { get { return Top + Height; } }   
        }

        /// <summary>
        /// this is a field just to hook windows 
        /// </summary>
        private static Dictionary<Window, SnapMe> snapMeByWindow = new Dictionary<Window, SnapMe>();
    }

    /// <summary>
    /// Event data for WindowSnapped: the window that moved and the side it snapped to.
    /// </summary>
    public class SnappedRoutedEventArgs : RoutedEventArgs
    {
        public SnappedRoutedEventArgs(RoutedEvent routedEvent, Window targetedWindow, Dock snapArea) : base(routedEvent)
        {
            TargetedWindow = targetedWindow;
            SnapArea = snapArea;
        }

        public Window TargetedWindow
        {
            get;
            private set;
        }

        public Dock SnapArea
        {
            get;
            private set;
        }
    }
}
