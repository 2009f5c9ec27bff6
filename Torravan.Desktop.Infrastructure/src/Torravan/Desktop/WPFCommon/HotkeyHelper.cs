using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Collections.Generic;
using System.ComponentModel;


namespace Torravan.Desktop.WPFCommon
{

    /// <summary>
    /// Provides the ability for an application to listen for global hotkeys
    /// which provides the application with the capability to get a notification 
    /// even if the application does not have focus.
    /// </summary>
    public class HotkeyHelper : Component, IDisposable
    {
        #region - Public Events -

        /// <summary>
        /// Raised when a registered hotkey is pressed.
        /// </summary>
        public event EventHandler<HotkeyEventArg> HotkeyPressed;

        #endregion

        #region - Constructors -

        /// <summary>
        /// Initializes a new instance of the HotkeyManager class with its own hidden message window.
        /// </summary>
        public HotkeyHelper()
        {
            // Without a window, a hidden message source is created to receive WM_HOTKEY.
            Initialize(null);
        }

        /// <summary>
        /// Initializes a new instance of the HotkeyManager class with a specific application window.
        /// When hotkeys are to be used as global for the application use this constructor. 
        /// </summary>
        /// <param name="targetWindow">Specifies the window that events for hotkeys will be handled by the application.</param>
        public HotkeyHelper(Window targetWindow)
        {
            Initialize(targetWindow);
        }

        #endregion

        #region - Initialize HotkeyManager -

        /// <summary>
        /// Initialize the HotkeyManagerClass memebers.
        /// </summary>
        /// <param name="targetWindow">The default or target application window.</param>
        private void Initialize(Window targetWindow)
        {
            if (targetWindow == null)
            {
                try
                {
                    // The hook routes messages for this handle to WndProc, so hotkeys registered
                    // on it are seen here.
                    var parameters = new HwndSourceParameters("Interaction Workspace Hotkey Helper", Int32.MinValue, Int32.MinValue)
                    {
                        UsesPerPixelOpacity = true,
                        WindowStyle = 0,
                        ExtendedWindowStyle = 0,
                        ParentWindow = IntPtr.Zero,
                        AdjustSizingForNonClientArea = true,
                        HwndSourceHook = WndProc
                    };

                    windowSource = new HwndSource(parameters);


                    // If creating the source throws, hWnd stays zero and every later registration
                    // returns -1.
                    hWnd = windowSource.Handle;
                }
                catch
                {
                }
            }
            else
            {
                window = targetWindow;
                // Closing the window disposes this helper, which releases its hotkeys along with
                // it.
                window.Closed += window_Closed;

                // Retreive the HWND value
                hWnd = new WindowInteropHelper(window).Handle;

                // The handle is zero until the window's source exists. The hook is then attached
                // on SourceInitialized, and until that happens registrations return -1.
                if (hWnd == IntPtr.Zero)
                {
                    window.SourceInitialized += delegate(object sender, EventArgs e)
                        {
                            hWnd = new WindowInteropHelper((Window) sender).Handle;
                            windowSource = HwndSource.FromHwnd(hWnd);
                            windowSource.AddHook(WndProc);
                        };
                    return;
                }

                // Reference the window source handle and related hook
                windowSource = HwndSource.FromHwnd(hWnd);
                windowSource.AddHook(WndProc);
            }
        }

        /// <summary>
        /// Method for when the application window is closed. This will 
        /// cause the Dispose method to be called to ensure that the 
        /// unmanaged hotkeys are remove from the applicaton.
        /// </summary>
        private void window_Closed(object sender, EventArgs e)
        {
            // Ensure that HotkeyManager is disposed of when the window is closed
            window.Closed -= window_Closed;
            // Component.Dispose() ends in Dispose(true), which performs the unregistering.
            base.Dispose();
        }

        /// <summary>
        /// Dispose of unmanaged resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Clearing hWnd below makes a second dispose skip this block. The keys are copied
            // first because UnRegisterHotkey removes entries from the dictionary being enumerated.
            if (disposing && hWnd != IntPtr.Zero)
            {
                // Unregister all the registered hot keys.
                foreach (var hotkeyIndex in new List<int>(keyGestureByHotkeyIndex.Keys))
                    UnRegisterHotkey(hotkeyIndex);

                // Clear and reset
                hWnd = IntPtr.Zero;

                // Remove the hook to the window's source.
                if (windowSource != null
                    && windowSource.Handle != IntPtr.Zero)
                {
                    // The hook is removed only while the source still has a live handle.
                    windowSource.RemoveHook(WndProc);
                }
                if (windowSource != null && window == null) windowSource.Dispose();
                windowSource = null;
                if (window != null) window.Closed -= window_Closed;
                window = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Finalizer / Destructor for the HotkeyManager class.
        /// </summary>
        ~HotkeyHelper()
        {
            Dispose(false);
        }

        #endregion

        #region - RegisterHotkey and UnregisterHotkey methods -

        /// <summary>
        /// Register a hotkey.
        /// </summary>
        /// <param name="hotkey">The hotkey to be registered.</param>
        /// <returns>
        ///     The ID for the newly registered hotkey.
        /// </returns>
        public int RegisterHotkey(KeyGesture hotkey)
        {
            // Return value; -1 by default.
            // Negative values are invalid per MSDN documentation for RegisterHotKey
            int hotkeyIndex = -1;

            // Validate the characters and ranges.
            if (hotkey.Key != Key.None && !hotkeyIndexByKeyGesture.Keys.Contains(hotkey, new KeyGestureComparer()))
            {
                // Increment and assign the hotkey ID
                int newHotkeyIndex = hotkeyCounter + 1;

                // Register the hotkey with unmanaged code.
                if (hWnd != IntPtr.Zero)
                {
                    // Unmanaged Call
                    if (RegisterHotKey(hWnd, newHotkeyIndex,
                        // Cast each Boolean value to an Int32
                        (((hotkey.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift) ? MOD_SHIFT : 0)
                        + (((hotkey.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) ? MOD_CONTROL : 0)
                        + (((hotkey.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt) ? MOD_ALT : 0)
                        + (((hotkey.Modifiers & ModifierKeys.Windows) == ModifierKeys.Windows) ? MOD_WIN : 0),
                        KeyInterop.VirtualKeyFromKey(hotkey.Key)))
                    {
                        // Assign the counter with the new ID and return that value
                        hotkeyCounter++;



                        // Add to the dictionary.
                        hotkeyIndexByKeyGesture.Add(hotkey, newHotkeyIndex);

                        // Add to reverse mapping
                        keyGestureByHotkeyIndex.Add(newHotkeyIndex, hotkey);

                        // Return the new hotkey index.
                        hotkeyIndex = newHotkeyIndex;
                    }
                }
            }
            // Return the value ID that was generated.
            return hotkeyIndex;
        }

        /// <summary>
        /// Using the hotkey index unregister the hotkey.
        /// </summary>
        /// <param name="hotkeyIndex"></param>
        public bool UnRegisterHotkey(int hotkeyIndex)
        {
            // The mappings are removed even if the call to the operating system fails or hWnd is
            // zero. True is returned only when UnregisterHotKey itself succeeds.
            KeyGesture keyGesture;

            // Set the return value
            // Check if a valid hotkey index.
            if (keyGestureByHotkeyIndex.TryGetValue(hotkeyIndex, out keyGesture))
            {
                // Clear from dictionary
                hotkeyIndexByKeyGesture.Remove(keyGesture);
                keyGestureByHotkeyIndex.Remove(hotkeyIndex);

                // Unregister with unmanaged code.
                if (hWnd != IntPtr.Zero)
                {
                    if (UnregisterHotKey(hWnd, hotkeyIndex))
                    {
                        // Exit.
                        return true;
                    }
                }
            }

            // Default return
            return false;
        }

        /// <summary>
        /// Unregister a hotkey.
        /// </summary>
        /// <param name="hotkey">The hotkey to be unregistered.</param>
        /// <returns>
        ///     Is true if operation is successful.
        /// </returns>
        public bool UnRegisterHotkey(KeyGesture hotkey)
        {
            // The match is on Key and Modifiers, so a different KeyGesture instance describing the
            // same keys is found.
            KeyGesture keyGesture = hotkeyIndexByKeyGesture.Keys.FirstOrDefault(hk => hk.Key == hotkey.Key && hk.Modifiers == hotkey.Modifiers);
            // Set the return value
            // Check if a valid hotkey index.
            if (keyGesture != null)
            {
                int hotkeyIndex;

                // The lookup uses the instance taken from the keys, because the dictionary
                // compares gestures with their default equality.
                if (hotkeyIndexByKeyGesture.TryGetValue(keyGesture, out hotkeyIndex))
                {
                    // Clear from dictionary
                    hotkeyIndexByKeyGesture.Remove(keyGesture);
                    // Both maps are cleared before the call to the operating system, so a false
                    // result still leaves the gesture forgotten here.
                    keyGestureByHotkeyIndex.Remove(hotkeyIndex);

                    // Exit.
                    return UnregisterHotKey(hWnd, hotkeyIndex);
                }
            }

            // Failure return.
            return false;
        }

        #endregion

        // Properties
        public IDictionary<KeyGesture, int> HotkeyIndexByKeyGesture
        {
            // Returns the live dictionary, not a copy. Changes made through it bypass
            // RegisterHotKey and UnregisterHotKey.
            get { return hotkeyIndexByKeyGesture; }
        }

        /// <summary>
        /// Returns the live dictionary. It must stay in step with HotkeyIndexByKeyGesture.
        /// </summary>
        public IDictionary<int, KeyGesture> KeyGestureByHotkeyIndex
        {
            get { return keyGestureByHotkeyIndex; }
        }

        #region - Event Handling & program events -

        /// <summary>
        /// The method that is called by the pInvoke in the event of a 'hotkey' usage.
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <param name="handled"></param>
        /// <returns></returns>
        private IntPtr WndProc(IntPtr hwnd, Int32 msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            // For this message, wParam carries the id that was passed to RegisterHotKey.
            const Int32 WM_HOTKEY = 0x312;
            IntPtr functionReturnValue = IntPtr.Zero;


            // If we've already handled the return don't do anything.
            if (handled)
            {
                return functionReturnValue;
            }

            switch (msg)
            {
                case WM_HOTKEY:
                    Int32 hotkeyIndex = wParam.ToInt32();

                    // Fetch hotkey info using hotkey Index.
                    KeyGesture keyGesture;

                    // Ids not in the map are left unhandled, so other hooks on the same window
                    // still see them.
                    if (keyGestureByHotkeyIndex.TryGetValue(hotkeyIndex, out keyGesture))
                    {
                        if (HotkeyPressed != null)
                            HotkeyPressed(this, new HotkeyEventArg(keyGesture, hotkeyIndex));
                        handled = true;
                    }

                    break;
            }

            return functionReturnValue;
        }

        #endregion

        #region PInvokes

        /// <summary>
        /// These are distinct bits, so summing them combines modifiers. For example, Ctrl+Shift
        /// gives 0x2 + 0x4 = 6.
        /// </summary>
        private static readonly Int32 MOD_ALT = 0x1;
        private static readonly Int32 MOD_CONTROL = 0x2;
        private static readonly Int32 MOD_SHIFT = 0x4;
        private static readonly Int32 MOD_WIN = 0x8;

        /// <summary>
        /// External method imported to help with creating the window.
        /// </summary>
        /// <param name="dwExStyle"></param>
        /// <param name="lpClassName"></param>
        /// <param name="lpWindowName"></param>
        /// <param name="dwStyle"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="nWidth"></param>
        /// <param name="nHeight"></param>
        /// <param name="hWndParent"></param>
        /// <param name="hMenu"></param>
        /// <param name="hInstance"></param>
        /// <param name="lpParam"></param>
        /// <returns></returns>
        [DllImport("User32.dll", SetLastError = true)]
        private static extern IntPtr CreateWindowEx(UInt32 dwExStyle, string lpClassName, string lpWindowName, UInt32 dwStyle, Int32 x, Int32 y,
           Int32 nWidth, Int32 nHeight, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr lpParam);

        /// <summary>
        /// External method imported to help with destroying the window.
        /// </summary>
        /// <param name="hWnd"></param>
        /// <returns></returns>
        [DllImport("User32.dll", SetLastError = true)]
        private static extern bool DestroyWindow(IntPtr hWnd);

        /// <summary>
        /// External method imported to helpwith assigning/registering a 'hotkey'
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="id"></param>
        /// <param name="fsModifiers"></param>
        /// <param name="vlc"></param>
        /// <returns></returns>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool RegisterHotKey(IntPtr hWnd, Int32 id, Int32 fsModifiers, Int32 vlc);

        /// <summary>
        /// External method imported to help with removing/unregisterig a 'hotkey'.
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnregisterHotKey(IntPtr hWnd, Int32 id);

        #endregion

        #region - Local variables -

        private Window window;
        private HwndSource windowSource;
        /// <summary>
        /// Ids are issued from 0xA001 upward. The counter advances only after a successful
        /// registration, and ids are never reused after unregistering.
        /// </summary>
        private Int32 hotkeyCounter = 0xA000;
        private IntPtr hWnd = IntPtr.Zero;
        /// <summary>
        /// The two maps are inverses of each other. Every add and remove updates both.
        /// </summary>
        private readonly Dictionary<KeyGesture, Int32> hotkeyIndexByKeyGesture = new Dictionary<KeyGesture, Int32>();
        private readonly Dictionary<Int32, KeyGesture> keyGestureByHotkeyIndex = new Dictionary<Int32, KeyGesture>();

        #region KeyGestureComparer

        /// <summary>
        /// Lets the duplicate check in RegisterHotkey treat separate KeyGesture instances with the
        /// same Key and Modifiers as equal.
        /// </summary>
        class KeyGestureComparer : IEqualityComparer<KeyGesture>
        {
            #region IEqualityComparer<KeyGesture> Members

            public bool Equals(KeyGesture x, KeyGesture y)
            {
                return x.Key == y.Key && x.Modifiers == y.Modifiers;
            }

            public int GetHashCode(KeyGesture obj)
            {
                return obj.GetHashCode();
            }

            #endregion
        }

        #endregion

        #endregion

    }

    // Exception for this app

    public class HotkeyAlreadyInUseException : Exception
    {
        public HotkeyAlreadyInUseException()
            : base()
        {
        }
    }
}
