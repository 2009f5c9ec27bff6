/*
 * Carries a pressed hotkey's key gesture and the numeric index it was registered under, both fixed
 * at construction.
 */
using System;
using System.Windows.Input;

namespace Torravan.Desktop.WPFCommon
{
    public class HotkeyEventArg : EventArgs
    {
        public HotkeyEventArg(KeyGesture keyGesture, int hotkeyIndex)
        {
            KeyGesture = keyGesture;
            HotkeyIndex = hotkeyIndex;
        }

        public KeyGesture KeyGesture { get; private set; }
        public int HotkeyIndex { get; private set; }
    }
}
